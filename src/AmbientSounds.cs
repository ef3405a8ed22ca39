/*
 * Plays a random lake ambience clip every 5 to 9 seconds: OnEnable arms a countdown, Update runs
 * it down to zero, and PlaySFX picks one of three clips, passes a random value from 0.6 to 1.0,
 * and rearms the countdown.
 */
using UnityEngine;

public class AmbientSounds : MonoBehaviour {

	private float timer;
	private float randSFXVal;
	
	void OnEnable () {
		StartTimer();
		randSFXVal = 5f; 
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(timer > 0){
			timer -= Time.deltaTime;
			if(timer < 0){
				// Clamping to exactly 0 is what lets the equality check below fire.
				timer = 0;	
			}
		}
		
		if(timer == 0){
			PlaySFX();	
		}
	}
	
	void StartTimer()
	{
		// The integer overload excludes the maximum, so the delay is a whole 5 to 9 seconds.
		timer = Random.Range (5, 10);	
	}
	
	void PlaySFX()
	{
		randSFXVal = Random.Range(0.6f, 1.0f);
		int r = Random.Range(1, 4);
		switch (r) {
		case 1:
			SoundHandler._instance.Play("Sounds/SFX/Ambient Sounds for Lake/birdchirp", false, randSFXVal, false);
			break;
		case 2:
			SoundHandler._instance.Play("Sounds/SFX/Ambient Sounds for Lake/cricket2", false, randSFXVal, false);
			break;
		case 3:
			SoundHandler._instance.Play("Sounds/SFX/Ambient Sounds for Lake/FROGS", false, randSFXVal, false);
			break;
		default:
		break;
		}
		
		StartTimer();
	}
}
