// Stand-in for the Unity engine's player loop: messages found by reflection, frames of 1/30 s of game
// time, coroutines, Invoke, deferred Destroy, scene loads through the host's scene builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives the scene like the engine's loop. Each Frame advances game time and sends Start,
	/// Update, LateUpdate and OnGUI to live behaviours found by reflection. It then steps
	/// coroutines and due invokes, and destroys what Destroy queued. If a level is pending, it
	/// destroys the roots that are not kept and calls the host's scene builder. Instantiate copies
	/// go through Copy, and new components are filled by Serialisation before Awake.
	/// </summary>
	public static class PlayerLoop
	{
		public const float frameTime = 1f / 30f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool makingAsset;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;

		/// <summary>The host's scene builder: called with the scene's name after the old scene is gone.</summary>
		public static Action<string> sceneBuilder;
		/// <summary>Scene names in build order.</summary>
		public static string[] scenes = { "Location_01", "Location" };
		/// <summary>Every exception a message or coroutine raised, logged as the engine would.</summary>
		public static List<Exception> exceptions = new List<Exception>();
		public static bool quit;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		static PlayerLoop()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		/// <summary>Forgets every object and timer, for a new start in the same process.</summary>
		public static void Reset()
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); exceptions.Clear(); Resources.prefabs.Clear();
			pendingLevel = null; quit = false;
			Time.Reset(); Input.Reset();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>Loads the first scene, as the engine does at start.</summary>
		public static void Start(string scene)
		{
			Application.loadedLevel = Array.IndexOf(scenes, scene);
			sceneBuilder?.Invoke(scene);
		}

		public static void LoadLevel(string name) { pendingLevel = name; }

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[key] = found;
		}

		internal static object Call(object target, MethodInfo m, object value)
		{
			try
			{
				ParameterInfo[] p = m.GetParameters();
				return m.Invoke(m.IsStatic ? null : target, p.Length == 0 ? null : new[] { value ?? (p[0].HasDefaultValue ? p[0].DefaultValue : null) });
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (Exception e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>Sends an engine message; a coroutine message (IEnumerator) is started.</summary>
		internal static bool Message(Component c, string name, object value = null)
		{
			if (!(c is MonoBehaviour mb)) return false;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			if (m.ReturnType == typeof(IEnumerator))
			{
				IEnumerator e = (IEnumerator)Call(c, m, value);
				if (e != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
			}
			else Call(c, m, value);
			return true;
		}


		internal static Component Add(GameObject go, Type type, bool deserialise)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectRef = go;
			go.components.Add(c);
			// The deserialiser's defaults are applied before Awake, to what the host has not set.
			c.filled = !deserialise;
			if (go.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.filled) { c.filled = true; Serialisation.Fill(c, 0); }
			if (!c.awoken) { c.awoken = true; Message(c, "Awake"); }
			if (!c.destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && !c.enabledCalled) { c.enabledCalled = true; Message(c, "OnEnable"); }
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (active) Wake(c);
				else if (c is Behaviour b && b.enabled && c.awoken)
				{
					c.enabledCalled = false;
					Message(c, "OnDisable");
					foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelfFlag) ActivationChanged(t.gameObject, active);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (active && c is Behaviour b && b.enabled && c.awoken) Message(c, "OnDisable");
			if (c.awoken) Message(c, "OnDestroy");
			c.destroyed = true;
			invokes.RemoveAll(i => i.owner == c);
			foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray())
				.OfType<MonoBehaviour>().ToArray().Where(m => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy);
		}

		public static void Broadcast(string message, object value = null)
		{
			foreach (MonoBehaviour m in Live()) Message(m, message, value);
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour m in Live()) if (!m.started && m.awoken) { m.started = true; Message(m, "Start"); }
			foreach (MonoBehaviour m in Live()) if (m.started) Message(m, "Update");
			RunCoroutines(false);
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToArray())
			{
				if (i.repeat >= 0) i.at += Math.Max(i.repeat, frameTime); else invokes.Remove(i);
				if (i.owner == null) continue;
				MethodInfo m = Method(i.owner.GetType(), i.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m, null);
			}
			foreach (MonoBehaviour m in Live()) if (m.started) Message(m, "LateUpdate");
			foreach (Event e in Input.GuiEvents())
			{
				Event.current = e;
				foreach (MonoBehaviour m in Live()) if (m.started) Message(m, "OnGUI");
			}
			Event.current = new Event();
			RunCoroutines(true);
			DestroyDue();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(g);
				Application.loadedLevel = Array.IndexOf(scenes, level);
				sceneBuilder?.Invoke(level);
				Broadcast("OnLevelWasLoaded", Application.loadedLevel);
			}
		}

		static void DestroyDue()
		{
			Object[] due = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in due) DestroyNow(o);
		}

		/// <summary>Runs what a press does inside the frame, as the engine's input does: what it
		/// destroyed is gone at the frame's end, before anything it made starts. (The button's
		/// listeners log their own exceptions, as UnityEvent does.)</summary>
		public static void Press(Action press)
		{
			press();
			DestroyDue();
		}

		static void RunCoroutines(bool endOfFrame)
		{
			coroutines.RemoveAll(c => c.done);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready(endOfFrame)) c.Step();
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Copies a hierarchy as Instantiate does: components' fields that point inside it point into the copy.</summary>
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Clone(original, parent, map);
			copy.name = original.name + "(Clone)";
			Component[] copies = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToArray();
			foreach (Component c in copies)
				foreach (FieldInfo f in Serialisation.Fields(c.GetType()))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out object mapped)) f.SetValue(c, mapped);
				}
			foreach (Component c in copies.OrderBy(c => c is UnityEngine.UI.Toggle)) c.Copied();
			if (copy.activeInHierarchy) ActivationChanged(copy, true);
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelfFlag = false;
			copy.tag = original.tag; copy.layer = original.layer;
			Transform t = copy.transform, o = original.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = o.localPosition; t.localRotation = o.localRotation; t.localScale = o.localScale;
			((RectTransform)t).sizeDelta = ((RectTransform)o).sizeDelta;
			((RectTransform)t).anchoredPosition = ((RectTransform)o).anchoredPosition;
			map[original] = copy; map[o] = t;
			foreach (Component c in original.components.Skip(1))
			{
				Component n = (Component)Serialisation.Shallow(c);
				n.gameObjectRef = copy; n.awoken = n.started = n.enabledCalled = false; n.filled = true;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in o.children) Clone(child.gameObject, t, map);
			copy.activeSelfFlag = original.activeSelfFlag;
			return copy;
		}
	}

	/// <summary>How the engine's deserialiser leaves a new component's fields.</summary>
	internal static class Serialisation
	{
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Attributes.HasFlag(FieldAttributes.NotSerialized)) yield return f;
		}

		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static object Shallow(object o) { return clone.Invoke(o, null); }

		internal static void Fill(Component c, int depth)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (typeof(Object).IsAssignableFrom(t) && depth < 2 && !f.IsDefined(typeof(HideInInspector)) && !t.IsAbstract) v = Placeholder(t, f.Name, depth, c.transform);
				if (v != null) f.SetValue(c, v);
			}
		}

		/// <summary>A blank object named after the field, under the component's own object.</summary>
		static object Placeholder(Type t, string name, int depth, Transform owner)
		{
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject g = new GameObject(name);
				g.transform.SetParent(owner, false);
				if (t == typeof(GameObject)) return g;
				if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
				if (typeof(MonoBehaviour).IsAssignableFrom(t)) g.activeSelfFlag = false;
				Component c = PlayerLoop.Add(g, t, false);
				Fill(c, depth + 1);
				return c;
			}
			Object o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		float until;
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
			if (routine == null) done = true;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (waiting is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= frame) return false;
			if (waiting is WaitForSeconds) return Time.time >= until;
			if (waiting is WWW w) return w.isDone;
			if (waiting is Coroutine c) return c.done;
			return true;
		}

		internal void Step()
		{
			waiting = null;
			frame = Time.frameCount;
			while (!done)
			{
				if (owner == null) { done = true; return; }
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { PlayerLoop.LogException(e); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				waiting = y;
				if (y is WaitForSeconds s) until = Time.time + s.seconds;
				return;
			}
		}
	}
}
