// Stand-in for Unity's assets and built-in components with no renderer, sound output or physics
// behind them: they keep the values set on them (Camera, AudioSource, Animator, colliders,
// renderers, particle systems, textures, clips, fonts, text assets).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
	}
	public class AudioClip : Object { public float length { get; set; } = 1f; public int samples { get; set; } }
	public class Font : Object { }
	public class Material : Object
	{
		public Material() { }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }
		/// <summary>
		/// SetFloat ignores its arguments here, so a shader property set this way cannot be read
		/// back, unlike Unity, which stores it on the material.
		/// </summary>
		public void SetFloat(string n, float v) { }
	}
	public class Texture : Object { public virtual int width { get; set; } = 1; public virtual int height { get; set; } = 1; public FilterMode filterMode { get; set; } }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		/// <summary>A blank 1x1 PNG: what a capture or encode gives here, with no renderer.</summary>
		internal static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
		Color[] pixels;
		/// <summary>
		/// LoadImage decodes nothing: any array longer than 8 bytes counts as success, and width,
		/// height and pixels stay as they were, whereas Unity decodes PNG or JPG data and resizes
		/// the texture to it.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 8; }
		public Color[] GetPixels() { return pixels ?? new Color[width * height]; }
		public Color[] GetPixels(int mip) { return GetPixels(); }
		public void SetPixels(Color[] colors) { pixels = colors; }
		public void Apply() { }
	}
	public class Sprite : Object { public Texture2D texture { get; set; } public Rect rect { get; set; } }

	public class Camera : Behaviour
	{
		/// <summary>
		/// main returns any one Camera found, with no check of the MainCamera tag, whereas Unity
		/// returns only a camera with that tag and null when none has it.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		Vector3 Scale { get { return new Vector3(orthographicSize * aspect / (Screen.width / 2f), orthographicSize / (Screen.height / 2f), 1); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + Vector3.Scale(p - new Vector3(Screen.width / 2f, Screen.height / 2f, 0), Scale); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
	}
	public struct Ray { public Vector3 origin, direction; public Ray(Vector3 o, Vector3 d) { origin = o; direction = d; } }

	public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public float time { get; set; }
		bool playing; float end;
		/// <summary>A clip that does not loop ends after its length (real time).</summary>
		public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup < end); } }
		/// <summary>Clips played one-shot, newest last (no sound output).</summary>
		public void Play() { playing = clip != null; if (playing) end = Time.realtimeSinceStartup + clip.length; }
		/// <summary>
		/// The delay is ignored and the clip starts at once, whereas Unity holds it back by that
		/// many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class RuntimeAnimatorController : Object { }
	public struct AnimatorStateInfo
	{
		internal string state; internal float time;
		public bool IsName(string name) { return state == name; }
		public float normalizedTime { get { return time; } }
		/// <summary>
		/// length is always 1 here, whereas Unity gives the length in seconds of the state's clip.
		/// </summary>
		public float length { get { return 1f; } }
	}
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>The state last played or triggered (no clip runs).</summary>
		public string CurrentState { get; private set; }
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void Play(string state) { CurrentState = state; }
		public void Play(string state, int layer) { Play(state); }
		public void Play(string state, int layer, float t) { Play(state); }
		public void CrossFadeInFixedTime(string state, float duration) { Play(state); }
		public void CrossFadeInFixedTime(string state, float duration, int layer) { Play(state); }
		public void CrossFadeInFixedTime(string state, float duration, int layer, float fixedTime) { Play(state); }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) ? (float)v : 0f; }
	}
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { return isPlaying = true; }
		public bool Play(string name) { return isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Play(bool children) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Stop(bool children) { Stop(); }
		public void Clear() { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>No physics: a ray hits a collider whose object lies within half a unit of the ray's line.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			var d = transform.position - ray.origin;
			var along = Vector3.Dot(d, ray.direction.normalized);
			hit = new RaycastHit { point = ray.origin + ray.direction.normalized * along, distance = along, collider = this };
			return enabled && along >= 0 && along <= maxDistance && (d - ray.direction.normalized * along).magnitude <= 0.5f;
		}
	}
	public struct RaycastHit { public Vector3 point; public float distance; public Collider collider; public Transform transform { get { return collider != null ? collider.transform : null; } } }
	public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		/// <summary>
		/// AddForce adds the force divided by mass to velocity at once, ignoring time, whereas
		/// Unity's default force mode adds force times the fixed timestep divided by mass at the
		/// next physics step.
		/// </summary>
		public void AddForce(Vector3 f) { velocity += f / mass; }
	}

	/// <summary>No Java VM: calls do nothing; an object-typed answer is another such object, others the default.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return Answer<T>(); }
		public T Get<T>(string field) { return Answer<T>(); }
		public T GetStatic<T>(string field) { return Answer<T>(); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
