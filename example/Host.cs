// The host: what the Unity engine and the game's scenes would do. It builds the home scene
// ("Location_01") and the fishing scene ("Location") with their root objects and scripts, points the
// game at the server by a setting, runs frames and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
	readonly Action<string> output;
	public bool Quit { get { return PlayerLoop.quit; } }

	public Host(string serverUrl, string prefsFile, string fbUser, Action<string> output)
	{
		this.output = output;
		PlayerLoop.Reset();
		Debug.sink = (message, type) => output(message);
		Server.urlPrelink = serverUrl.EndsWith("/") ? serverUrl : serverUrl + "/";
		PlayerPrefs.path = prefsFile ?? Path.Combine(Path.GetTempPath(), "playerprefs.json");
		Facebook.Unity.FB.user = fbUser ?? "";
		PlayerLoop.sceneBuilder = Scenes.Build;
		Scenes.Prefabs();
		PlayerLoop.Start("Location_01");
		Frames(1);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !PlayerLoop.quit; i++) PlayerLoop.Frame();
	}

	/// <summary>A typed number, written with a decimal point whatever the culture.</summary>
	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Vector3 ScreenPoint(string x, string y)
	{
		return new Vector3(Number(x), Screen.height - Number(y), 0);
	}

	/// <summary>Runs one typed command, then a frame.</summary>
	public void Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
		case "": return;
		case "click": Click(arg); break;
		case "tap":
			Input.SetMouse(ScreenPoint(args[0], args[1]), true);
			Frames(1);
			Input.SetMouse(ScreenPoint(args[0], args[1]), false);
			break;
		case "hold":
			Input.SetMouse(ScreenPoint(args[0], args[1]), true);
			Frames((int)(Number(args[2]) * 30));
			Input.SetMouse(ScreenPoint(args[0], args[1]), false);
			break;
		case "drag":
			Vector3 from = ScreenPoint(args[0], args[1]), to = ScreenPoint(args[2], args[3]);
			int steps = Math.Max(1, (int)(Number(args[4]) * 30));
			Input.SetMouse(from, true);
			Frames(1);
			for (int i = 1; i <= steps; i++)
			{
				Input.SetMouse(Vector3.Lerp(from, to, (float)i / steps), true);
				Frames(1);
			}
			Input.SetMouse(to, false);
			break;
		case "accel": Input.acceleration = new Vector3(Number(args[0]), Number(args[1]), Number(args[2])); break;
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
		case "type":
			InputField field = Active<InputField>().LastOrDefault();
			if (field != null) field.text = arg;
			else output("no active input field");
			break;
		case "wait": Frames((int)Math.Round(Number(arg) * 30)); return;
		case "show": Show(arg); return;
		case "pause": PlayerLoop.Broadcast("OnApplicationPause", true); break;
		case "resume": PlayerLoop.Broadcast("OnApplicationPause", false); break;
		case "quit": PlayerLoop.quit = true; return;
		default: output("unknown command: " + words[0]); return;
		}
		Frames(1);
	}

	static IEnumerable<T> Active<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy);
	}

	/// <summary>The active button of that name, else the active toggle; a name that no shown button
	/// has does nothing.</summary>
	void Click(string name)
	{
		Button button = Active<Button>().LastOrDefault(b => b.name == name);
		Toggle toggle = Active<Toggle>().LastOrDefault(t => t.name == name);
		if (button != null) PlayerLoop.Press(button.Press);
		else if (toggle != null) PlayerLoop.Press(toggle.Press);
		else output("no active button " + name);
	}

	/// <summary>Prints what is there; a path that names nothing prints nothing and makes nothing.</summary>
	void Show(string path)
	{
		string[] parts = (path == "" ? "Canvas" : path).Split('/');
		Transform t = Active<Transform>().FirstOrDefault(r => r.parent == null && r.name == parts[0]);
		for (int i = 1; i < parts.Length && t != null; i++) t = t.Cast<Transform>().FirstOrDefault(c => c.name == parts[i]);
		if (t != null) Print(t, "");
	}

	void Print(Transform t, string indent)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string line = indent + t.name;
		Text text = t.GetComponents<Text>().FirstOrDefault();
		if (text != null && text.text != "") line += ": " + text.text.Replace("\n", " | ");
		if (t.GetComponents<Button>().Length > 0) line += " [button]";
		Toggle toggle = t.GetComponents<Toggle>().FirstOrDefault();
		if (toggle != null) line += toggle.isOn ? " [on]" : " [off]";
		output(line);
		foreach (Transform child in t) Print(child, indent + "  ");
	}
}
