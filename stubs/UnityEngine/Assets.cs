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
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
	}

	public class Texture : Object
	{
		public int width = 4, height = 4;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D() { pixels = new Color[16]; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int x, int y) { }
		public void ReadPixels(Rect source, int x, int y, bool mipmaps) { }
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class RenderTexture : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, string name) { return new Sprite { texture = texture, rect = rect, name = name }; }
	}

	public class Font : Object { }
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Shader shader;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Material(Shader shader) { this.shader = shader; }
		public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") mainTexture = t; else values[prop] = t; }
		public Texture GetTexture(string prop) { return prop == "_MainTex" ? mainTexture : values.TryGetValue(prop, out object v) ? v as Texture : null; }
		public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; else values[prop] = c; }
		public void SetFloat(string prop, float f) { values[prop] = f; }
		public void SetTextureOffset(string prop, Vector2 o) { if (prop == "_MainTex") mainTextureOffset = o; else values[prop + "Offset"] = o; }
		public Vector2 GetTextureOffset(string prop) { return prop == "_MainTex" ? mainTextureOffset : values.TryGetValue(prop + "Offset", out object v) ? (Vector2)v : Vector2.zero; }
		public void SetTextureScale(string prop, Vector2 s) { if (prop == "_MainTex") mainTextureScale = s; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { return mat ?? (mat = new Material { name = name }); } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public bool isVisible { get { return gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
		public void SetWidth(float start, float end) { }
	}
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
	public class Terrain : Behaviour { public float heightmapPixelError = 5; }
	public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public TextAnchor anchor;
		public float characterSize = 1;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.white;
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) { return false; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras
		{
			get { return PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled && !c.destroyed).OrderBy(c => c.depth).ToArray(); }
		}
		public static int allCamerasCount { get { return allCameras.Length; } }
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
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			float z = Vector3.Dot(d, t.forward), h = HalfHeight(z), w = h * aspect;
			return new Vector3(Vector3.Dot(d, t.right) / (2 * w) + 0.5f, Vector3.Dot(d, t.up) / (2 * h) + 0.5f, z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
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
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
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
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Collider : Component { public bool enabled = true, isTrigger; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
	public class SphereCollider : Collider { public float radius = 0.5f; }
	public struct ContactPoint { public Vector3 point, normal; }
	public class Collision { public Collider collider; public ContactPoint[] contacts = new ContactPoint[0]; public GameObject gameObject { get { return collider?.gameObject; } } public Transform transform { get { return collider?.transform; } } }

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1, drag;
		public void AddForce(Vector3 f) { velocity += f / mass * Time.deltaTime; }
		public void AddForce(Vector3 f, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? f / (mode == ForceMode.Impulse ? mass : 1) : f / mass * Time.deltaTime; }
		public void MovePosition(Vector3 p) { transform.position = p; }
	}

	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop, mute, playOnAwake = true;
		float startedAt = -1;
		public bool isPlaying { get { return startedAt >= 0 && (loop || Time.time - startedAt < (clip == null ? 0 : clip.length)); } }
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1; }
		public void Pause() { startedAt = -1; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volume) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
	}

	public class AudioListener : Behaviour { public static float volume = 1; public static bool pause; }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }

	public class AnimationState
	{
		internal Animation owner;
		internal float startedAt = -1;
		public string name;
		public float speed = 1, weight = 1;
		public float length = 1f;
		public WrapMode wrapMode;
		public bool enabled;
		public AnimationClip clip;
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
		public WrapMode wrapMode;
		public bool playAutomatically = true;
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
					states[name] = s = new AnimationState { owner = this, name = name, wrapMode = wrapMode };
					if (playAutomatically && !anyPlayed) s.startedAt = autoStart;
					anyPlayed = true;
				}
				return s;
			}
		}
		bool Playing(AnimationState s)
		{
			return s.startedAt >= 0 && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.normalizedTime < 1);
		}
		public bool isPlaying { get { return states.Values.Any(Playing); } }
		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && Playing(s); }
		public bool Play() { return Play(clip != null ? clip.name : "default"); }
		public bool Play(string name) { anyPlayed = true; foreach (AnimationState s in states.Values) s.startedAt = -1; this[name].startedAt = Time.time; this[name].enabled = true; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void CrossFade(string name, float fade, PlayMode mode) { Play(name); }
		public void Blend(string name, float weight = 1, float fade = 0.3f) { this[name].startedAt = Time.time; }
		public void Stop() { foreach (AnimationState s in states.Values) s.startedAt = -1; }
		public void Stop(string name) { this[name].startedAt = -1; }
		public void Sample() { }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
		public AnimationClip GetClip(string name) { return this[name].clip; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;
		internal override void Copied() { parameters = new Dictionary<string, object>(); }
		public void SetBool(string name, bool v) { parameters[name] = v; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetFloat(string name, float v) { parameters[name] = v; }
		public void SetInteger(string name, int v) { parameters[name] = v; }
		public void Play(string state) { parameters["state"] = state; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component { public bool emit; }
	public class ParticleAnimator : Component { public bool autodestruct; public Color[] colorAnimation = new Color[5]; }
}
