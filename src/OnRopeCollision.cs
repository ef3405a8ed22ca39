/*
 * Spawns a water-splash prefab loaded from Resources, either at a collision's contact point or at
 * the rope end. It keeps only one splash alive by destroying the previous one, and plays splash
 * and line-cast sounds through SoundHandler.
 */
using UnityEngine;


public class OnRopeCollision : MonoBehaviour
{
    GameObject waterSplash;

    GameObject temp;

    public Transform ropeEndTransform;
    // Use this for initialization
    void Start()
    {
        waterSplash = Resources.Load("Prefabs/Water_flash") as GameObject; ;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if(temp)
        {
            Destroy(temp);
        }
        // Only the first contact is used, and the splash is placed there with no rotation.
        ContactPoint contact = collision.contacts[0];
        temp = (GameObject)Instantiate(waterSplash, contact.point, Quaternion.Euler(0f,0f,0f));
        Debug.Log("World Contact =" + contact.point);
    }

    public void PlayWaterSplash()
    {
        if (temp)
        {
            Destroy(temp);
        }

        temp = (GameObject)Instantiate(waterSplash, ropeEndTransform.position, Quaternion.Euler(0f, 0f, 0f));

        SoundHandler._instance.Play("Sounds/SFX/blo_touch_Water", false, 1.0f, false);
    }

    public void PlayRodCastSFX()
    {
        SoundHandler._instance.Play("Sounds/SFX/linecast", false, 1.0f, false);
    }
}
