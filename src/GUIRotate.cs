/*
 * Draws a texture loaded from Resources in immediate-mode GUI and lets the user turn it by
 * dragging with the left mouse button. Start loads the texture and computes the draw rectangle and
 * its centre pivot. OnGUI turns the drag into an angle and draws the texture rotated about that
 * pivot.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class GUIRotate : MonoBehaviour
{
	public Vector2 size = new Vector2(128f, 128f);
	private Texture2D texture;
	private float angle;
	private Vector2 pos = new Vector2(0f, 0f);
	private Rect rect;
	private Vector2 pivot;
	private bool rotating;
	private float initialMouseAngle;
	private void Start()
	{
		this.texture = (Texture2D)Resources.Load("Reel");
		this.UpdateSettings();
	}
	private void UpdateSettings()
	{
		// The centre is a fixed GUI position, and size sets the extent around it, so rect and
		// pivot are rebuilt from these each time.
		this.pos = new Vector2(512f, 768f);
		this.rect = new Rect(this.pos.x - this.size.x * 0.5f, this.pos.y - this.size.y * 0.5f, this.size.x, this.size.y);
		this.pivot = new Vector2(this.rect.xMin + this.rect.width * 0.5f, this.rect.yMin + this.rect.height * 0.5f);
	}
	private void OnGUI()
	{
		if (Application.isEditor)
		{
			this.UpdateSettings();
		}
		Vector2 vector = Input.mousePosition;
		// Input.mousePosition counts y from the bottom while GUI coordinates count from the top,
		// so y is flipped before testing rect.
		vector.y = (float)Screen.height - vector.y;
		if (Input.GetMouseButtonDown(0) && this.rect.Contains(vector))
		{
			Vector2 vector2 = vector - this.pivot;
			// The current angle (degrees to radians) is subtracted so a new drag continues from
			// the present rotation instead of snapping to the cursor.
			this.initialMouseAngle = Mathf.Atan2(vector2.y, vector2.x) - this.angle * 0.0174532924f;
			this.rotating = true;
		}
		else if (Input.GetMouseButton(0) && this.rotating)
		{
			Vector2 vector3 = vector - this.pivot;
			this.angle = (Mathf.Atan2(vector3.y, vector3.x) - this.initialMouseAngle) * 57.29578f;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			this.rotating = false;
		}
		Matrix4x4 matrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(this.angle, this.pivot);
		GUI.DrawTexture(this.rect, this.texture);
		// Restoring the saved matrix keeps the rotation from affecting later GUI drawing.
		GUI.matrix = matrix;
	}
	private void BackCallback()
	{
		GameManager.GetInstance().ToggleLocation(false);
		FishManager.GetInstance().Reset();
	}
}
