/*
 * Once the game reaches its game-over state, hides the camera's fishing rod and, if the
 * fish-holding idle animation is playing, reparents FishManager's hooked fish onto the fish anchor
 * and attaches a particle effect to it. A flag makes this happen only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HoldFish : MonoBehaviour
{
    public GameObject fish;
    bool checkFlag;
    public GameObject particles;

    void OnEnable()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        checkFlag = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (GameManager.GetInstance().GetGameState() == GameManager.GameState.GAMEOVER)
        {
            if (checkFlag == false)
            {
                Camera.main.transform.FindChild("FishingRod").gameObject.SetActive(false);
                // Set before the animation check, so if the idle animation isn't playing on the
                // first game-over frame, the fish is never attached on later frames.
                checkFlag = true;
                if (transform.GetComponent<Animation>().IsPlaying("FishHoldIdle"))
                {
                    FishManager.GetInstance().hookedFish.transform.parent = fish.transform;
                    FishManager.GetInstance().hookedFish.transform.localPosition = Vector3.zero;
                    FishManager.GetInstance().hookedFish.transform.localRotation = Quaternion.identity;
                    FishManager.GetInstance().hookedFish.transform.FindChild("FishObj").localRotation = Quaternion.identity;
                    FishManager.GetInstance().hookedFish.transform.FindChild("FishObj").localPosition = Vector3.zero;
                    // After FishObj's local offset is zeroed, the Base child is moved so that it
                    // sits at the anchor's world position.
                    FishManager.GetInstance().hookedFish.transform.FindChild("FishObj/Base").position = fish.transform.position;
                    GameObject obj = (GameObject)Instantiate(particles);
                    obj.transform.parent = FishManager.GetInstance().hookedFish.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.identity;
                }
            }
        }
    }
}
