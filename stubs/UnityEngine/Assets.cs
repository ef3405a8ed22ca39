// Stand-in for the Unity engine's assets and built-in components: blank textures, sprites, meshes and
// clips; cameras with plain linear maps; animation and audio that play a blank clip of one second;
// physics that hits nothing. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
	}

	public class Texture : Object
	{
		public int width = 4, height = 4;
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D() { pixels = new Color[16]; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int x, int y) { }
		public void Apply() { }
		/// <summary>
		/// Gives an empty array, where Unity returns the encoded PNG bytes.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}


	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, string name) { return new Sprite { texture = texture, rect = rect, name = name }; }
	}

	public class Font : Object { }
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material() { }
		/// <summary>
		/// Copies only the color and main texture; Unity's copy constructor copies every property,
		/// offsets and other textures included.
		/// </summary>
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
		public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") mainTexture = t; else values[prop] = t; }
		public Texture GetTexture(string prop) { return prop == "_MainTex" ? mainTexture : values.TryGetValue(prop, out object v) ? v as Texture : null; }
		public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; else values[prop] = c; }
		public void SetTextureOffset(string prop, Vector2 o) { if (prop == "_MainTex") mainTextureOffset = o; else values[prop + "Offset"] = o; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { return mat ?? (mat = new Material { name = name }); } set { mat = value; } }
		/// <summary>
		/// Only the first material is kept and returned here, where Unity keeps the whole array.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public bool isVisible { get { return gameObject.activeInHierarchy; } }
		/// <summary>
		/// Bounds come from the transform here, not from the mesh as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class Terrain : Behaviour { public float heightmapPixelError = 5; }
	public class Light : Behaviour { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public TextAnchor anchor;
	}



	public class Camera : Behaviour
	{
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera[] allCameras
		{
			get { return PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled && !c.destroyed).OrderBy(c => c.depth).ToArray(); }
		}
		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		float HalfHeight(float z) { return orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z), w = h * aspect;
			Transform t = transform;
			return t.position + t.right * ((v.x - 0.5f) * 2 * w) + t.up * ((v.y - 0.5f) * 2 * h) + t.forward * v.z;
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(orthographic ? near : transform.position, orthographic ? transform.forward : near - transform.position);
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size / 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider?.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
	}

	public class Collider : Component { public bool enabled = true, isTrigger; }
	public class BoxCollider : Collider { }
	public struct ContactPoint { public Vector3 point, normal; }
	public class Collision { public Collider collider; public ContactPoint[] contacts = new ContactPoint[0]; public GameObject gameObject { get { return collider?.gameObject; } } public Transform transform { get { return collider?.transform; } } }



	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, mute;
		float startedAt = -1;
		public bool isPlaying { get { return startedAt >= 0 && (loop || Time.time - startedAt < (clip == null ? 0 : clip.length)); } }
		public void Play() { startedAt = Time.time; }
	}


	public class AnimationClip : Object { }

	public class AnimationState
	{
		internal Animation owner;
		internal float startedAt = -1;
		public string name;
		public float speed = 1;
		public float length = 1f;
		public bool enabled;
		public float time
		{
			get { return startedAt < 0 ? 0 : (Time.time - startedAt) * speed; }
			set { startedAt = Time.time - value / (speed == 0 ? 1 : speed); }
		}
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		// The default clip plays from the component's start; its name is not known until asked for.
		float autoStart = Time.time;
		bool anyPlayed;
		internal override void Copied() { states = new Dictionary<string, AnimationState>(); autoStart = Time.time; anyPlayed = false; }
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
				{
					// An unknown name makes a new state here; Unity's indexer gives null.
					states[name] = s = new AnimationState { owner = this, name = name };
					if (!anyPlayed) s.startedAt = autoStart;
					anyPlayed = true;
				}
				return s;
			}
		}
		bool Playing(AnimationState s)
		{
			return s.startedAt >= 0 && s.normalizedTime < 1;
		}
		public bool isPlaying { get { return states.Values.Any(Playing); } }
		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && Playing(s); }
		public bool Play() { return Play(clip != null ? clip.name : "default"); }
		/// <summary>
		/// Always true here, where Unity returns false for a clip it does not have.
		/// </summary>
		public bool Play(string name) { anyPlayed = true; foreach (AnimationState s in states.Values) s.startedAt = -1; this[name].startedAt = Time.time; this[name].enabled = true; return true; }
		public void CrossFade(string name) { Play(name); }
		public void Stop(string name) { this[name].startedAt = -1; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;
		internal override void Copied() { parameters = new Dictionary<string, object>(); }
		public void SetBool(string name, bool v) { parameters[name] = v; }
	}


	public class ParticleAnimator : Component { public Color[] colorAnimation = new Color[5]; }
}
