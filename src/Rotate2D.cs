using UnityEngine;

public class Rotate2D : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {

        // Spins clockwise about the view axis at 200 degrees per second.
        transform.Rotate(Vector3.forward, -200.0f * Time.deltaTime);


    }
}
