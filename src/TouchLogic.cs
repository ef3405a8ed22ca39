using UnityEngine;

/// <summary>
/// Touch tracking shared by the scripts that drag: the drag since the last frame in world units,
/// whether a drag is in progress, and the OnTouchMovedAnywhere message while a touch moves. It runs
/// in LateUpdate, because Reeling and CameraController declare their own Update.
/// </summary>
public class TouchLogic : MonoBehaviour
{
	public static Vector3 deltaWorldPos;
	public static Vector3 scrollDeltaWorldPos;
	public static bool isScrolling;

	public bool isMouseDown;

	// A press that moves less than this many pixels is a tap, not a drag.
	private const float dragThreshold = 10f;

	private static int lastTrackedFrame = -1;
	private static Vector3 pressScreenPos;
	private static Vector3 lastScreenPos;

	private void LateUpdate()
	{
		if (lastTrackedFrame != Time.frameCount)
		{
			lastTrackedFrame = Time.frameCount;
			TrackTouch();
		}
		// SendMessage reaches every script on the object, so only its first TouchLogic sends it.
		if (GetComponent<TouchLogic>() == this && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			SendMessage("OnTouchMovedAnywhere", SendMessageOptions.DontRequireReceiver);
		}
	}

	private static void TrackTouch()
	{
		deltaWorldPos = Vector3.zero;
		scrollDeltaWorldPos = Vector3.zero;
		if (Camera.main == null)
		{
			return;
		}
		// Both points are taken with the camera where it is now, so its own motion is not counted.
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
		Vector3 lastWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(lastScreenPos.x, lastScreenPos.y, 10f));
		if (Input.GetMouseButtonDown(0))
		{
			pressScreenPos = Input.mousePosition;
			isScrolling = false;
		}
		else if (Input.GetMouseButton(0))
		{
			if (!isScrolling && Vector3.Distance(pressScreenPos, Input.mousePosition) > dragThreshold)
			{
				isScrolling = true;
			}
			if (isScrolling)
			{
				deltaWorldPos = worldPos - lastWorldPos;
				scrollDeltaWorldPos = deltaWorldPos;
			}
		}
		else if (!Input.GetMouseButtonUp(0))
		{
			// The release frame keeps the flag, so the OnGUI tap checks of that frame skip a drag.
			isScrolling = false;
		}
		lastScreenPos = Input.mousePosition;
	}
}
