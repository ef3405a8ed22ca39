/*
 * Pans the main camera by touch drag on the home and aquarium screens. Each frame it returns early
 * while a rewards, quest or game popup or the promo panel is shown. Otherwise it eases the camera
 * toward its position offset by TouchLogic's world-space drag delta and clamps the result to fixed
 * per-screen bounds. Panning waits until the camera's SimpleMovement reports its target reached,
 * so a drag doesn't override a scripted move still in progress.
 */
using UnityEngine;

public class CameraTranslate : MonoBehaviour
{
    Vector3 dragOrigin;
    Vector3 cameraPos;

    public float dragSpeed = 5f;
    public float smoothTime = 0.3f;

    SimpleMovement simpleCamMovement;

    /// <summary>
    /// SmoothDamp state carried between frames; xVelocity is shared by both screens.
    /// </summary>
    float xVelocity;
    float yVelocity;

   
    // Start is called before the first frame update
    void Start()
    {
        simpleCamMovement = Camera.main.transform.GetComponent<SimpleMovement>();
        cameraPos = Camera.main.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Server.instance.IsRewardsPopupShown() || QuestManager.GetInstance().IsQuestDataDisplayed() || GameManager.GetInstance().IsPopupVisible())
        {
            return;
        }
        if (Server.instance.isPromoCodePanelVisible)
            return;
        // Read back from the camera every frame, so a scripted move or a screen's own placement
        // is where a drag goes on from.
        cameraPos = Camera.main.transform.position;
        if (ScreenManager.GetInstance().currentScreen == ScreenManager.UIScreens.HOME_SCAPE)
        {
            if (simpleCamMovement.IsReachedTarget())
            {
                float x = cameraPos.x;
                float y = cameraPos.y;
                // The aim point is the drag delta times dragSpeed, e.g. a delta of 0.2 with
                // dragSpeed 5 aims 1 unit off, and SmoothDamp covers only part of that gap each
                // frame.
                cameraPos.x = Mathf.SmoothDamp(x, x + TouchLogic.deltaWorldPos.x * dragSpeed,
                    ref xVelocity, smoothTime);

                // Y is subtracted, so the view moves opposite to a vertical drag.
                cameraPos.y = Mathf.SmoothDamp(y, y - TouchLogic.deltaWorldPos.y * dragSpeed,
                    ref yVelocity, smoothTime);

                cameraPos.x = Mathf.Clamp(cameraPos.x, -70.7f, 16.4f);
                cameraPos.y = Mathf.Clamp(cameraPos.y, 5.7f, 10);
                Camera.main.transform.position = cameraPos;
            }
        }
        if (ScreenManager.GetInstance().currentScreen == ScreenManager.UIScreens.AQUARIUM)
        {
            if (simpleCamMovement.IsReachedTarget())
            {
                float x = cameraPos.x;
                cameraPos.x = Mathf.SmoothDamp(x, x + TouchLogic.deltaWorldPos.x * dragSpeed,
                    ref xVelocity, smoothTime);

                // Only x pans here; y and z stay where the camera already is.
                cameraPos.x = Mathf.Clamp(cameraPos.x, -487.2f, -468.8f);
                Camera.main.transform.position = cameraPos;
            }
        }
    }
}
