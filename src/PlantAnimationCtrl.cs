/*
 * After animationDelay seconds, plays once the first animation state listed on this object's
 * Animation component.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlantAnimationCtrl : MonoBehaviour
{
	public float animationDelay;
	public AnimationClip clip;
	List<string> animations;
	// Use this for initialization
	void Start()
	{
		
		animations = new List<string>();
		// Invoke defers the call, so the name list below is filled before PlayAnimation reads it.
		Invoke("PlayAnimation",animationDelay);
		foreach(AnimationState state  in GetComponent<Animation>())
		{
			animations.Add(state.name);
			
		}
		
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void PlayAnimation()
	{
		// An object with no animation states plays nothing.
		if(animations.Count > 0 )
		GetComponent<Animation>().Play(animations[0]);
	}
}
