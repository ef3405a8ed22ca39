/*
 * Swims a fish forward along its own facing at a jittered random speed and keeps it in the tank.
 * Leaving the trigger named AquariumBoundaries reverses it. Then, every 1.5 seconds until it
 * enters any trigger again, it is turned to face that object's position at its own height.
 */
using UnityEngine;

public class AquariumFish : MonoBehaviour {

	private Vector3 direction;
	private float speed = 1;
	private bool isChangingDirection;
	private bool isOutOfBounds;
	private float damping = 1.5f;
	private float timeTaken;
	private Vector3 startRotation;
	private Vector3 rotation;
	private Transform aquariumObj;
	
	void Start () 
	{
		direction = Vector3.forward;
		speed = Random.Range(0.5f, 2.5f);
		// Values run from 1 to 99: even ones face left, odd ones face right.
		int rNum = Random.Range(1, 100);
		if(rNum%2 == 0){
			transform.rotation = Quaternion.LookRotation(Vector3.left);
		} else {
			transform.rotation = Quaternion.LookRotation(Vector3.right);
		}
	}
	
	void OnDisable () {
		CancelInvoke("SetPosIfGoesOutOfBounds");
	}
	void Update () 
	{
	    // Translate moves in local space, so forward follows the fish's rotation; each frame's
	    // step is random between 0.1 and twice speed.
	    transform.Translate(direction * Random.Range(0.1f, 2.0f*speed) * Time.deltaTime);
	}
	
	void SetPosIfGoesOutOfBounds()
	{
		if(isOutOfBounds){
			transform.LookAt(new Vector3(aquariumObj.position.x, transform.position.y, aquariumObj.position.z));
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Entering any trigger, not only the boundary, ends the turn-back loop.
		isOutOfBounds = false; 
		CancelInvoke("SetPosIfGoesOutOfBounds");
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.name == "AquariumBoundaries"){
			aquariumObj = other.transform;
			ChangeDirection();
			isOutOfBounds = true;
			InvokeRepeating("SetPosIfGoesOutOfBounds", damping, damping);
		}
	}
	
	void ChangeDirection()
	{
		transform.rotation = Quaternion.LookRotation(-1 * transform.forward);
		isChangingDirection = true;
	}
}
