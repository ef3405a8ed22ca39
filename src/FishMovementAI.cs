/*
 * Moves the object along world x at fishSpeed units per second and reverses direction on any
 * collision or on entering a trigger named AquariumWall. Start overrides the inspector values.
 */
using UnityEngine;

public class FishMovementAI : MonoBehaviour
{
    public Vector3 surfacePos;
    public float fishSpeed;
    // Use this for initialization
    void Start()
    {
        surfacePos = new Vector3(-10, -10, 0);
        fishSpeed = 0.01f ;
    }

    // Update is called once per frame
    void Update()
    {
        // Draws a debug line from the fixed surfacePos to the fish.
        Debug.DrawLine(surfacePos, transform.position, Color.green);
        transform.position = new Vector3(transform.position.x + fishSpeed * Time.deltaTime, transform.position.y, transform.position.z);
    }

    void OnCollisionEnter(Collision collider)
    {
        fishSpeed = -fishSpeed;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "AquariumWall")
        {
            fishSpeed = -fishSpeed;
        }
    }
}
