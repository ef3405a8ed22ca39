/*
 * Forwards each OnGUI call to the Reporter on the same GameObject.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	
	private Reporter reporter;
	// Use this for initialization
	void Awake () {
		reporter = gameObject.GetComponent<Reporter>();
	}
	private void OnGUI()
	{
		reporter.OnGUIDraw();
	}
}
