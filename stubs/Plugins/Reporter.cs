// Stand-in for the Reporter log viewer asset: keeps the log and draws its last lines through the GUI stand-in.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	readonly List<string> logs = new List<string>();

	void OnEnable() { Application.logMessageReceived += Keep; }
	void OnDisable() { Application.logMessageReceived -= Keep; }
	void Keep(string condition, string stackTrace, LogType type) { logs.Add(condition); }

	public void OnGUIDraw()
	{
		int first = System.Math.Max(0, logs.Count - 20);
		for (int i = first; i < logs.Count; i++) GUI.Label(new Rect(0, (i - first) * 20, Screen.width, 20), logs[i]);
	}
}
