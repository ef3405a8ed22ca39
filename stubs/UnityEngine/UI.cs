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
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public int GetPersistentEventCount() { return 0; }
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
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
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
		public static EventSystem current;
		public GameObject currentSelectedGameObject;
		void Awake() { current = this; }
		public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool supportRichText = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public Sprite sprite, overrideSprite;
		public float fillAmount = 1;
		public Type type;
		public bool preserveAspect;
		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public void Select() { if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject; }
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
		public bool allowSwitchOff;
		internal List<Toggle> toggles = new List<Toggle>();
		internal override void Copied() { toggles = new List<Toggle>(); }
		internal void Switched(Toggle on) { foreach (Toggle t in toggles.ToArray()) if (t != on && t.isOn) t.isOn = false; }
		public void SetAllTogglesOff() { bool a = allowSwitchOff; allowSwitchOff = true; foreach (Toggle t in toggles.ToArray()) t.isOn = false; allowSwitchOff = a; }
		public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
		public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
		public void UnregisterToggle(Toggle t) { toggles.Remove(t); }
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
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
			if (isOn && m_Group != null && !m_Group.allowSwitchOff) return;
			isOn = !isOn;
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal, vertical = true;
		public float horizontalNormalizedPosition, verticalNormalizedPosition = 1;
		public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
		public Vector2 velocity;
		public void StopMovement() { velocity = Vector2.zero; }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] string m_Text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		internal override void Copied() { onEndEdit = new SubmitEvent(); onValueChanged = new OnChangeEvent(); }
		public Text textComponent;
		public int characterLimit;
		public string text { get { return m_Text; } set { if (m_Text == value) return; m_Text = value ?? ""; onValueChanged.Invoke(m_Text); } }
		public bool isFocused;
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}

	public class Shadow : UIBehaviour { public Color effectColor = Color.black; public Vector2 effectDistance = new Vector2(1, -1); }
	public class Outline : Shadow { }
	public class LayoutElement : UIBehaviour { public float preferredWidth, preferredHeight; }
	public class CanvasScaler : UIBehaviour { }
	public class GridLayoutGroup : UIBehaviour { public Vector2 cellSize, spacing; }
}

namespace UnityEngine
{
	public class Canvas : Behaviour { public int sortingOrder; public bool overrideSorting; }
	public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel }; }
		public static void LoadScene(string name) { Application.LoadLevel(name); }
		public static void LoadScene(int index) { Application.LoadLevel(index); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { string id { get; } string userName { get; } bool authenticated { get; } }
}
