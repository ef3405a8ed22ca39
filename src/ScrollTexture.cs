/*
 * Either moves its object left each frame and destroys it once it passes a point left of the main
 * camera's view, or scrolls the renderer's main texture horizontally, driven by camera movement or
 * by time.
 */
using System;
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
	private Vector2 offset;
	public float speed;
	private float scaleX;
	public bool isWRTCamera = true;
	private Transform cam;
	public bool isMovingObject;
	private Vector3 cameraPrevPos = Vector3.zero;
	private Vector3 destroyLimit;
	private void Awake()
	{
		this.cam = Camera.main.transform;
		this.cameraPrevPos = this.cam.position;
	}
	private void Start()
	{
		// The limit is a fifth of the viewport width beyond the left edge, so objects leave the
		// view before they are destroyed.
		this.destroyLimit = Camera.main.ViewportToWorldPoint(new Vector3(-0.2f, 0f, 0f));
	}
	private void Update()
	{
		if (this.isMovingObject)
		{
			base.transform.position = new Vector3(base.transform.position.x + base.transform.right.x * -this.speed * Time.deltaTime, base.transform.position.y, base.transform.position.z);
			if (base.transform.position.x < this.destroyLimit.x)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else
		{
			float num = 0f;
			if (this.isWRTCamera)
			{
				// The offset follows camera displacement since last frame, e.g. a move of 2 units
				// at speed 0.1 adds 0.2.
				num = (this.cam.position.x - this.cameraPrevPos.x) * this.speed;
			}
			else
			{
				num = Time.deltaTime * this.speed;
			}
			this.scaleX += num;
			base.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(this.scaleX, 0f));
			this.cameraPrevPos = this.cam.position;
		}
	}
}
