using UnityEngine;

/// <summary>
/// <b> CameraController. </b>
/// Cast the camera's strengh to the swipe force and the rotation.
/// Could be regards as the turning wheel of the camera.
/// </summary>
public class CameraController : TouchLogic
{
    public float yawMaxLimit = 20f;                                       // For rotation to either left or right side.
                                                                        // Don't wanna cross 180 degree mark,
                                                                        // so it's limited to 20 deg. 
    public Vector3 camRotationBeforeCasting;                              // Camera's initial rotation.

    public float rotateSpeed = 3.0f;                            // Swiping force.
    
    float  pitch;                                               // unused
    float  smoothTime = 2.0f;
    float  yaw;
    float  roll;
    Vector3 velocity;
    

    public float yawCumulative;              // cumulative value(initial + yaw), used in rotate to limit

    bool isCamUnderWater = false;
    Vector3 underWaterLineStartPoint;

    public float followStartY, followLimitY;
    public Transform lineToFollow, lineEndPos, lineStartPos;

    /// <summary>
    /// Get initial values/ orienataion, so can use it later.
    /// </summary>
    private void Awake()
    {
        camRotationBeforeCasting = Camera.main.transform.eulerAngles;
    }

    void Start()
    {
        underWaterLineStartPoint = Vector3.zero;
    }

    void Update()
    {
       if (GlobalVariables.GetInstance().isUnderWaterEnabled)
        {
            // Vector3.zero means "not yet captured", so the point is taken once, on the first
            // underwater frame.
            if(underWaterLineStartPoint == Vector3.zero)
            {
                underWaterLineStartPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 15));
            }
                        
            Vector3 posOfPointer = Vector3.zero;
            float yPos = transform.position.y;

            // The camera follows only the bait's height, clamped to the band between followLimitY
            // and followStartY. This assumes followLimitY is below followStartY. With followStartY
            // 0 and followLimitY -20, bait at -30 gives -20.
            if (GlobalVariables.GetInstance().bait.position.y > followStartY)
                yPos = followStartY;
            else if (GlobalVariables.GetInstance().bait.position.y < followLimitY)
                yPos = followLimitY;
            else
                yPos = GlobalVariables.GetInstance().bait.position.y;

            posOfPointer = new Vector3(transform.position.x, yPos, transform.position.z);
            // velocity carries over between frames, so with smoothTime 2 the camera eases into the
            // bait height over about two seconds.
            transform.position = Vector3.SmoothDamp(transform.position, posOfPointer, ref velocity,
                smoothTime);
            
        }
    }

    /// <summary>
    /// This event is fired as soon as a touch input is recognized
    /// as soon as swipe move the camera by the swipe force.
    /// rotate the camera according to deltaPosition.x, scaled by the screen width: a swipe across
    /// the whole screen turns it by rotateSpeed degrees.
    /// And lastly apply the rotation limit.
    /// </summary>
    void OnTouchMovedAnywhere()
    {
        if(GlobalVariables.GetInstance().isCasted)
        {
            return;
        }
        
        // && binds tighter than ||, so this reads: underwater, or (in game and hooked), or game
        // over.
        if (GlobalVariables.GetInstance().isUnderWaterEnabled || GameManager.GetInstance().GetGameState() == GameManager.GameState.IN_GAME
            && FishManager.GetInstance().isHooked || GameManager.GetInstance().GetGameState() == GameManager.GameState.GAMEOVER)
        {
            return;
        }
       // Dividing by Screen.width makes the same swipe turn the camera equally on any resolution.
       yaw = Input.GetTouch(0).deltaPosition.x / Screen.width * rotateSpeed;
       yawCumulative = transform.eulerAngles.y + yaw;
       // eulerAngles.y lies in 0..360, so this keeps the yaw strictly within 20 degrees of 180.
       // For example, 195 plus 6 gives 201, and that step is dropped.
       if(yawCumulative < 200 && yawCumulative > 160)
       {
            transform.eulerAngles = new Vector3(
         transform.eulerAngles.x,
         yawCumulative,
         transform.eulerAngles.z);
                // This keeps the stored rotation on the last accepted yaw.
                camRotationBeforeCasting = new Vector3(
         transform.eulerAngles.x,
         yawCumulative,
         transform.eulerAngles.z);
       }
       else
       {
           // A rejected swipe leaves the camera where it is. Only yawCumulative is clamped.
           ResetYawLimits();
       }
    }
  
    // Look away from where we are not fishing
    void ResetYawLimits()
    {
        // The band is centred on 180, as in OnTouchMovedAnywhere.
        if (yawCumulative >= 180 + yawMaxLimit)
        {
            yawCumulative = 180 + yawMaxLimit;
        }
        else if (yawCumulative <= 180 - yawMaxLimit)
        {
            yawCumulative = 180 - yawMaxLimit;
        }
    }
}
