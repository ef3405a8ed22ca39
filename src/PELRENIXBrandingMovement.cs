/*
 * Slides the object along world x at 5 units per second, turning it 180 degrees about its up axis
 * and reversing when x passes 96 moving up or -148 moving down.
 */
using UnityEngine;

public class PELRENIXBrandingMovement : MonoBehaviour
{
    private int changeDir;       
    private Vector3 transPos;
    int rightLimit = -148;
    int leftLimit = 96;



	// Use this for initialization
    void Start()
    {
        changeDir = 1;
        // Position is built in transPos and written back after the checks, so the limits are
        // tested against the previous frame's position.
        transPos = transform.position;
    }
	
	// Update is called once per frame
    void Update()
    {
        if (changeDir == 1)
            transPos.x += 5 * Time.deltaTime;
        else
            transPos.x -= 5 * Time.deltaTime;

        if (changeDir > 0 )
        {
            if(transform.position.x > leftLimit)
            {
                transform.Rotate(transform.up,180);
                changeDir *= -1;
            }
        }

        if (changeDir < 0)
        {
            if (transform.position.x < rightLimit)
            {    
                transform.Rotate(transform.up, 180);
                changeDir *= -1;
            }
        }
        transform.position = transPos;
    }
}
