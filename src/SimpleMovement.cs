/*
 * Tweens this object's local position, rotation and scale toward targets over set durations, and
 * on the home screen moves it in z with a two-finger pinch. The target is either a vector or a
 * Transform, and the Transform wins when set; rotation always reads the Transform. Callers start
 * the tweens with StartTranslate, SetTargetRotation and SetTargetScale, pause them with
 * StopTranslate and continue with Resume. When a translation ends, ToggleTarget swaps start and
 * target, so the next StartTranslate moves back.
 */
using UnityEngine;

public class SimpleMovement : MonoBehaviour 
{
    public Vector3 targetOffsetVec;
    private Transform targetPoint;
    public Vector3 targetPoint_vec;

    public float translateDuration;
    public float rotationDuration;

    public bool isScreenCoordsEntered;

    private Vector3 initialPos;
    private Quaternion initialRotPoint;
    private Vector3 initialScale;

    private float timeTakenToTranslate;
    private float timeTakenToRotate;
    private float timeTakenToScale;

    private bool startTranslate;
    private bool setTargetRotation;
    private bool setTargetScale;

    private Vector3 targetScale;

    private float initialPosZ;
    private float maxPosZ;

    private float touchesDistance;
    private float pinchOffset = 0.5f;
    private float pinchDistance;

    private Vector2 firstTouchPos;
    private Vector3 position;
    private Vector2 secondTouchPos;

    private bool isMultiTouchEnabled;
    private bool startPinch;

    private void Awake()
    {
        // Inspector values given in screen coordinates for the reference resolution are scaled to
        // the current screen and converted to world space through the second camera; for example,
        // on a screen twice the reference width, x 100 becomes 200 before conversion.
        if (isScreenCoordsEntered)
        {
            // recalculate positions with different resolutions
            float scaleWidth = Screen.width / GlobalVariables.TARGET_WIDTH;
            float scaleHeight = Screen.height / GlobalVariables.TARGET_HEIGHT;

            targetPoint_vec = transform.localPosition + targetOffsetVec;
            targetPoint_vec.x *= scaleWidth;
            targetPoint_vec.y *= scaleHeight;
            targetPoint_vec = Camera.allCameras[1].ScreenToWorldPoint(targetPoint_vec);

            // The offset is already folded into the target, so it is cleared to keep
            // StartTranslate from adding it again.
            targetOffsetVec = Vector3.zero;

            transform.localPosition = Camera.allCameras[1].ScreenToWorldPoint(transform.localPosition);
        }
    }

	// Use this for initialization
	void Start () 
    {
        initialPos = transform.localPosition;

        initialRotPoint = transform.localRotation;
        // A zero rotation duration falls back to the translation duration.
        if(rotationDuration == 0)
        {
            rotationDuration = translateDuration;
        }
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            firstTouchPos = Input.touches[0].position;
        }

        if (Input.touchCount > 1 && Input.touches[1].phase == TouchPhase.Began)
        {
            isMultiTouchEnabled = true;
            secondTouchPos = Input.touches[1].position;
            // This distance is the baseline a pinch must depart from.
            touchesDistance = Mathf.Abs(Vector3.Distance(secondTouchPos, firstTouchPos));
        }

        if (Input.touchCount < 2 && isMultiTouchEnabled)
        {
            isMultiTouchEnabled = false;
            firstTouchPos = Vector2.zero;
            secondTouchPos = Vector2.zero;
        }

        if (Input.touchCount == 2)
        {
            // An unchanged second touch means the fingers have not moved, so there is no pinch this
            // frame; the translate, rotate and scale steps still run.
            if(ScreenManager.GetInstance().currentScreen == ScreenManager.UIScreens.HOME_SCAPE && secondTouchPos != Input.touches[1].position)
            {
                firstTouchPos = Input.touches[0].position;
                secondTouchPos = Input.touches[1].position;

                float distance = Mathf.Abs(Vector3.Distance(secondTouchPos, firstTouchPos));

                Vector3 translatePos = Vector3.zero;

                // A pinch starts once the finger distance differs from the baseline by more than
                // 0.5 pixels.
                if (Mathf.Abs(touchesDistance - distance) > pinchOffset)
                {
                    startPinch = true;
                }

                if (startPinch)
                {
                    position = transform.position;
                    // Each frame is compared with the last: closing fingers move z by +1 and
                    // spreading fingers by -1, clamped to [-9.59, 22.863].
                    if (pinchDistance > distance)
                    {
                        // zoom out
                        translatePos.z = 1;
                    }
                    else
                    {
                        translatePos.z = -1;
                    }
                    position += translatePos;
                    position.z = Mathf.Clamp(position.z, -9.59f, 22.863f);
                    transform.position = position;
                    pinchDistance = distance;
                }
            }
        }

        if (startTranslate)
        {
            // The tween ends on the first frame after its time exceeds the duration; the return
            // skips rotation and scale for that frame.
            if (timeTakenToTranslate > translateDuration)
            {
                timeTakenToTranslate = 0;
                startTranslate = false;
                ToggleTarget();
                return;
            }
            timeTakenToTranslate += Time.deltaTime;

            // For example, a duration of 2 and 0.5 s elapsed give 0.25; Lerp clamps values above
            // 1.
            float normalizedValue = timeTakenToTranslate / translateDuration;
            if (targetPoint == null)
                transform.localPosition = Vector3.Lerp(initialPos, targetPoint_vec, normalizedValue);
            else
                transform.localPosition = Vector3.Lerp(initialPos, targetPoint.position, normalizedValue);
        }

        if (setTargetRotation)
        {
            // Rotation is timed with rotationDuration, scale with translateDuration.
            if (timeTakenToRotate > rotationDuration)
            {
                timeTakenToRotate = 0;
                setTargetRotation = false;
                // The reached rotation becomes the start for the next rotation tween.
                initialRotPoint = transform.localRotation;
                return;
            }
            timeTakenToRotate += Time.deltaTime;

            float normalizedValue = timeTakenToRotate / rotationDuration;
            transform.localRotation = Quaternion.Lerp(initialRotPoint, targetPoint.localRotation, normalizedValue);
        }

        if (setTargetScale)
        {
            if (timeTakenToScale > translateDuration)
            {
                timeTakenToScale = 0;
                setTargetScale = false;
                // The reached scale becomes the start for the next scale tween.
                initialScale = transform.localScale;
                return;
            }
            timeTakenToScale += Time.deltaTime;

            float normalizedValue = timeTakenToScale / translateDuration;
            transform.localScale = Vector3.Lerp(initialScale, targetScale, normalizedValue);
        }
    }

    public void SetTargetPoint(Vector3 point)
    {
        targetPoint_vec = point;
    }

    public void SetTargetPoint(Transform point)
    {
        targetPoint = point;
    }

    public void StartTranslate(bool canStart, float duration, bool fromCurrentPos = false)
    {
        startTranslate = canStart;
        translateDuration = duration;

        // A pending offset becomes a target relative to the current local position, once.
        if (targetOffsetVec != Vector3.zero)
        {
            targetPoint_vec = transform.localPosition + targetOffsetVec;
            targetOffsetVec = Vector3.zero;
        }

        // Without fromCurrentPos the tween starts from the stored initialPos, which Start or
        // ToggleTarget set.
        if (fromCurrentPos)
        {
            initialPos = transform.localPosition;
        }
    }

    /// <summary>
    /// The timers are kept, so Resume continues each tween where it stopped.
    /// </summary>
    public void StopTranslate()
    {
        startTranslate = false;
        setTargetRotation = false;
        setTargetScale = false;
    }

    public void Resume()
    {
        startTranslate = true;
        setTargetScale = true;
        // A rotation that StopTranslate cut short has time on its clock.
        setTargetRotation = timeTakenToRotate > 0;
    }

    public bool IsReachedTarget()
    {
        // True whenever translation is not running, including before it has started.
        return !startTranslate;
    }

    public void SetTargetRotation(bool canStart)
    {
        setTargetRotation = canStart;
    }

    public void SetTargetScale(bool canStart, Vector3 scale)
    {
        setTargetScale = canStart;
        targetScale = scale;
        initialScale = transform.localScale;
    }

    public Vector3 GetTargetPointVec()
    {
        return targetPoint_vec;
    }

    public void ToggleTarget()
    {
        Vector3 temp = Vector3.zero;
        temp = initialPos;

        // With a Transform target, that Transform itself is moved to the old start position.
        if (targetPoint == null)
        {
            initialPos = targetPoint_vec;
            targetPoint_vec = temp;

        }
        else
        {
            initialPos = targetPoint.position;
            targetPoint.position = temp;
        }
    }
}
