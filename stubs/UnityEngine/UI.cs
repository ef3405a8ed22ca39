// Stand-in for the Unity engine's uGUI (UnityEngine.UI), UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.SceneManagement and UnityEngine.SocialPlatforms: the members the game calls. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray())
			{
				try { a(); } catch (Exception e) { PlayerLoop.LogException(e); }
			}
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg)
		{
			foreach (UnityAction<T0> a in listeners.ToArray())
			{
				try { a(arg); } catch (Exception e) { PlayerLoop.LogException(e); }
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		/// <summary>
		/// A plain, writable field here; in Unity this is read-only and is set through
		/// SetSelectedGameObject.
		/// </summary>
		public GameObject currentSelectedGameObject;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}


	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}


	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		internal override void Copied() { onClick = new ButtonClickedEvent(); }
		/// <summary>A press: what the engine does for a click on an interactable, active button.</summary>
		public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		internal List<Toggle> toggles = new List<Toggle>();
		internal override void Copied() { toggles = new List<Toggle>(); }
		internal void Switched(Toggle on) { foreach (Toggle t in toggles.ToArray()) if (t != on && t.isOn) t.isOn = false; }
		internal void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
		internal void UnregisterToggle(Toggle t) { toggles.Remove(t); }
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		internal override void Copied() { onValueChanged = new ToggleEvent(); m_Group?.RegisterToggle(this); }
		public ToggleGroup group
		{
			get { return m_Group; }
			set { m_Group?.UnregisterToggle(this); m_Group = value; m_Group?.RegisterToggle(this); if (m_IsOn) m_Group?.Switched(this); }
		}
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && m_Group != null) m_Group.Switched(this);
				onValueChanged.Invoke(value);
			}
		}
		/// <summary>A press: on, or off where no group holds it on.</summary>
		public void Press()
		{
			if (!interactable || !isActiveAndEnabled) return;
			if (isOn && m_Group != null) return;
			isOn = !isOn;
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Outline : UIBehaviour { }
}

namespace UnityEngine.SceneManagement
{
	// The game names the namespace only.
	public struct Scene { }
}

namespace UnityEngine.SocialPlatforms
{
	// GameFriends names the namespace only.
	public interface ILocalUser { }
}
