// Stand-in for the Unity engine's input and immediate-mode GUI: Input is what the host sets; OnGUI gets
// Layout, the frame's mouse events and Repaint; GUI.Button is true for a MouseUp inside its rect; nothing
// is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public class Gyroscope
	{
		public bool enabled;
	}

	public static class Input
	{
		static bool mouseHeld, mouseWasHeld, mouseSet;
		static Vector3 mouse, lastMouse;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
		static readonly Queue<bool> mouseQueue = new Queue<bool>();
		public static Vector3 acceleration = new Vector3(0, -1, 0);
		public static Gyroscope gyro = new Gyroscope();

		internal static void Reset()
		{
			mouseHeld = mouseWasHeld = false; mouse = lastMouse = Vector3.zero; keysDown.Clear(); keysNext.Clear(); mouseQueue.Clear();
			acceleration = new Vector3(0, -1, 0);
		}

		/// <summary>The host moves the mouse (screen pixels, origin bottom left) and presses or releases it.
		/// Each change takes a frame of its own.</summary>
		public static void SetMouse(Vector3 position, bool held) { mouse = position; mouseQueue.Enqueue(held); }
		public static void PressKey(KeyCode key) { keysNext.Add(key); }

		internal static void BeginFrame()
		{
			mouseWasHeld = mouseHeld;
			if (mouseQueue.Count > 0) mouseHeld = mouseQueue.Dequeue();
			keysDown.Clear();
			foreach (KeyCode k in keysNext) keysDown.Add(k);
			keysNext.Clear();
		}
		internal static void EndFrame() { lastMouse = mouse; }

		internal static IEnumerable<Event> GuiEvents()
		{
			Vector2 gui = new Vector2(mouse.x, Screen.height - mouse.y);
			yield return new Event { type = EventType.Layout, mousePosition = gui };
			if (mouseHeld && !mouseWasHeld) yield return new Event { type = EventType.MouseDown, mousePosition = gui };
			if (!mouseHeld && mouseWasHeld) yield return new Event { type = EventType.MouseUp, mousePosition = gui };
			yield return new Event { type = EventType.Repaint, mousePosition = gui };
		}

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 is simulated; other buttons always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>
		/// The mouse counts as one touch, also in the frame it is released; Unity reports only real
		/// touches.
		/// </summary>
		public static int touchCount { get { return mouseHeld || mouseWasHeld ? 1 : 0; } }
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
		public static Touch GetTouch(int index)
		{
			TouchPhase phase = !mouseWasHeld ? TouchPhase.Began : !mouseHeld ? TouchPhase.Ended : mouse != lastMouse ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { position = mouse, deltaPosition = mouse - lastMouse, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
		}
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8, mouseUp = 1 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Layout;
		public Vector2 mousePosition;
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public class GUIStyleState { public Texture2D background; }

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			font = other.font; fontSize = other.fontSize; alignment = other.alignment;
			normal.background = other.normal.background; hover.background = other.hover.background; active.background = other.active.background;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		static bool Clicked(Rect r)
		{
			Event e = Event.current;
			return e != null && e.type == EventType.MouseUp && r.Contains(GUIPoint(e.mousePosition));
		}
		/// <summary>The mouse in the rect's space, through the inverse of GUI.matrix (its scale and offset).</summary>
		static Vector2 GUIPoint(Vector2 p)
		{
			// Only scale and offset are undone; rotation in GUI.matrix is not, unlike Unity's full
			// inverse.
			Vector3 o = matrix.MultiplyPoint3x4(Vector3.zero), x = matrix.MultiplyPoint3x4(Vector3.right) - o, y = matrix.MultiplyPoint3x4(Vector3.up) - o;
			return new Vector2(x.x == 0 ? p.x : (p.x - o.x) / x.x, y.y == 0 ? p.y : (p.y - o.y) / y.y);
		}

		public static bool Button(Rect r, string text, GUIStyle style) { return Clicked(r); }
		public static void Label(Rect r, string text) { }
		public static void DrawTexture(Rect r, Texture t) { }
		public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect coords) { }
		/// <summary>
		/// Returns the text unchanged; Unity's field takes typed input.
		/// </summary>
		public static string TextField(Rect r, string text, GUIStyle style) { return text; }
		public static string PasswordField(Rect r, string text, char mask, int maxLength, GUIStyle style) { return text; }
	}

	public static class GUIUtility
	{
		/// <summary>Turns the GUI matrix about the pivot, as the engine does before drawing.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector3 p = new Vector3(pivot.x, pivot.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
