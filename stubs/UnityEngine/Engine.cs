// Stand-in for the Unity engine (headless): the frame loop the host drives, time, input, camera,
// physics raycasts, renderers, PlayerPrefs, Resources, audio (printed) and the console log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// The engine's part that the host calls: frames, pause, quit and a reset for tests.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>
		/// One frame: Start before a script's first Update, Update, then coroutines and Invokes.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.BeginFrame();
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.isActiveAndEnabled)
					continue;
				if (!behaviour.started)
				{
					behaviour.started = true;
					IEnumerator routine = Send(behaviour, "Start", null) as IEnumerator;
					if (routine != null)
						behaviour.StartCoroutine(routine);
					if (!behaviour.isActiveAndEnabled)
						continue;
				}
				Send(behaviour, "Update", null);
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
					continue;
				foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
				{
					if (coroutine.Ready)
						coroutine.Step();
				}
				foreach (KeyValuePair<string, float> invoke in behaviour.invokes.ToArray())
				{
					if (invoke.Value <= Time.time + 1e-4f && behaviour.invokes.Remove(invoke))
						Send(behaviour, invoke.Key, null);
				}
			}
			Input.EndFrame();
		}

		/// <summary>
		/// The app goes to the background (true) or comes back (false).
		/// </summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					Send(behaviour, "OnApplicationPause", paused);
			}
		}

		/// <summary>
		/// Quitting: OnApplicationQuit, then every object is disabled and destroyed, then PlayerPrefs
		/// are written.
		/// </summary>
		public static void Shutdown()
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					Send(behaviour, "OnApplicationQuit", null);
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
					Object.Destroy(go);
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Drops every object without sending messages, and clears time, input and assets.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component component in go.components)
					component.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			Resources.assets.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.SetMouse(Vector3.zero, false);
			Input.BeginFrame();
			Input.EndFrame();
			Application.quitRequested = false;
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.destroyed)
					behaviour.Wake();
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
					Activate(child.gameObject);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
					behaviour.Sleep();
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
					Deactivate(child.gameObject);
			}
		}

		internal static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform)
				MarkDestroyed(child.gameObject);
			foreach (Component component in go.components)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.awoken)
					Send(behaviour, "OnDestroy", null);
				behaviours.Remove(behaviour);
				component.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Component component in go.components)
				behaviours.Remove(component as MonoBehaviour);
			foreach (Transform child in go.transform)
				MarkAsset(child.gameObject);
		}

		/// <summary>
		/// Calls a script method by name (private ones too) with no argument or the one given; an
		/// exception is logged, as the engine does, and the game goes on.
		/// </summary>
		internal static object Send(object target, string methodName, object value)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		private static MethodInfo FindMethod(Type type, string methodName)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, methodName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.GetParameters().Length <= 1)
					{
						found = method;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.SetActive(false);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (component is Transform)
					continue;
				Component added = (Component)Activator.CreateInstance(component.GetType(), true);
				added.owner = copy;
				copy.components.Add(added);
				if (added is MonoBehaviour)
					behaviours.Add((MonoBehaviour)added);
				copies[component] = added;
			}
			foreach (Transform child in source.transform)
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, copy.transform, copies);
				childCopy.SetActive(child.gameObject.activeSelf);
			}
			return copy;
		}

		/// <summary>
		/// Copies the serialized fields (public or [SerializeField], and the engine components' own
		/// state); references to objects inside the copied hierarchy point at their copies.
		/// </summary>
		internal static void CopyFields(Dictionary<Object, Object> copies)
		{
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute), false)) || field.IsDefined(typeof(SerializeField), false) || t.Namespace == "UnityEngine")
							field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
					}
				}
				Behaviour behaviour = pair.Key as Behaviour;
				if (behaviour != null)
					((Behaviour)pair.Value).enabled = behaviour.enabled;
			}
		}

		/// <summary>
		/// Plain classes, lists and other non-engine references end up shared between the original
		/// and the copy, whereas Unity's Instantiate serializes them and gives the copy its own.
		/// Only arrays are cloned, with their engine-object elements remapped.
		/// </summary>
		private static object Remap(object value, Dictionary<Object, Object> copies)
		{
			Object asObject = value as Object;
			Object copy;
			if (!ReferenceEquals(asObject, null) && copies.TryGetValue(asObject, out copy))
				return copy;
			Array array = value as Array;
			if (array == null)
				return value;
			Array result = (Array)array.Clone();
			for (int i = 0; i < result.Length; i++)
				result.SetValue(Remap(array.GetValue(i), copies), i);
			return result;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// This is game time summed from the host's Step calls, not wall-clock time as in Unity, so
		/// it stands still between steps.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	/// <summary>
	/// Mouse button 0 and keys; the host sets the state, and edges are seen during the next frame.
	/// </summary>
	public static class Input
	{
		private static bool pressed, wasPressed, nextPressed;
		private static Vector3 position, nextPosition;
		private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return position; } }

		/// <summary>
		/// Only button 0 is ever reported, whereas Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static void SetMouse(Vector3 screenPosition, bool down)
		{
			nextPosition = screenPosition;
			nextPressed = down;
		}

		public static void PressKey(KeyCode key)
		{
			nextKeys.Add(key);
		}

		internal static void BeginFrame()
		{
			wasPressed = pressed;
			pressed = nextPressed;
			position = nextPosition;
			HashSet<KeyCode> swap = keys;
			keys = nextKeys;
			nextKeys = swap;
		}

		internal static void EndFrame()
		{
			keys.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	/// <summary>
	/// An orthographic camera looking along +z; with the default size one world unit is a pixel.
	/// </summary>
	public class Camera : Behaviour
	{
		/// <summary>
		/// A new Unity camera starts as a perspective camera with an orthographic size of 5; here
		/// it starts orthographic, with half the screen height as its size.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = Screen.height * 0.5f;

		public static Camera main
		{
			get
			{
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		private float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		/// <summary>
		/// Unlike Unity, this ignores the camera's rotation and the orthographic flag: the ray
		/// always starts at the camera's z and points along +z.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = transform.position + new Vector3((position.x - Screen.width * 0.5f) * UnitsPerPixel, (position.y - Screen.height * 0.5f) * UnitsPerPixel, 0f);
			return new Ray(origin, Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x / UnitsPerPixel + Screen.width * 0.5f, offset.y / UnitsPerPixel + Screen.height * 0.5f, offset.z);
		}
	}

	public class Collider : Component
	{
		private bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		public override Bounds bounds
		{
			get
			{
				// The box is not rotated, so a rotated collider keeps an unrotated box, while
				// Unity's bounds enclose the rotated box.
				Vector3 scaled = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)));
			}
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The front-most enabled BoxCollider of an active object under the ray's point.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider box in Resources.FindObjectsOfTypeAll<BoxCollider>())
			{
				if (!box.enabled || !box.gameObject.activeInHierarchy)
					continue;
				Bounds bounds = box.bounds;
				// The ray's direction is never read. Only its x and y are tested against the box,
				// and the distance runs along z to the box's near face, whereas Unity casts along
				// the direction.
				if (ray.origin.x < bounds.min.x || ray.origin.x > bounds.max.x || ray.origin.y < bounds.min.y || ray.origin.y > bounds.max.y)
					continue;
				float distance = bounds.min.z - ray.origin.z;
				if (distance < 0f || distance >= best)
					continue;
				best = distance;
				hitInfo.collider = box;
				hitInfo.distance = distance;
				hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, bounds.min.z);
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>
	/// Whatever draws (a text or a sprite) sets localBounds; bounds is that box in the world.
	/// </summary>
	public class Renderer : Component
	{
		private bool m_Enabled = true;

		public Bounds localBounds;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Bounds bounds
		{
			get
			{
				// As with BoxCollider, rotation is ignored here, unlike Unity.
				Vector3 scaled = Vector3.Scale(localBounds.size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(localBounds.center), new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>
	/// Kept in PlayerPrefs.json under Application.persistentDataPath, written on Save and on quit.
	/// </summary>
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		private static Store store;
		private static string loadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || loadedFrom != path)
				{
					loadedFrom = path;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
				}
				return store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static void DeleteAll()
		{
			store = new Store();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));
		}
	}

	public static class Application
	{
		public static bool quitRequested;

		/// <summary>
		/// The folder named by WORDSEARCH_DATA, else .wordsearch in the user's home.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("WORDSEARCH_DATA");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wordsearch") : path;
			}
		}

		public static void Quit()
		{
			// This only sets the flag for the host to read; in Unity the player quits.
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// Unity opens the address; here it is only printed.
			Debug.Log("[app] open " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("[error] " + exception); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Makes an asset loadable by name; a GameObject asset leaves the scene and becomes a prefab.
		/// </summary>
		public static void Register(string name, Object asset)
		{
			assets[name] = asset;
			if (asset is GameObject)
				Engine.MarkAsset((GameObject)asset);
		}

		/// <summary>
		/// A registered asset, else the file Resources/&lt;path&gt;.bytes beside the program as a
		/// TextAsset, else null.
		/// </summary>
		public static Object Load(string path)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset))
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".bytes");
			if (!File.Exists(file))
				return null;
			TextAsset text = new TextAsset(File.ReadAllBytes(file));
			text.name = path;
			return text;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(typeof(T)))
				return (T)(Object)go.GetComponent(typeof(T));
			return asset as T;
		}

		/// <summary>
		/// Every live object of the type in the scene, inactive ones included; not assets.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			// Unity's FindObjectsOfTypeAll also returns assets and prefabs. Registered assets are
			// left out here, because MarkAsset takes them out of Engine.objects.
			List<T> result = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go is T)
					result.Add(go as T);
				foreach (Component component in go.components)
				{
					if (component is T)
						result.Add(component as T);
				}
			}
			return result.ToArray();
		}
	}

	public class TextAsset : Object
	{
		private byte[] data;

		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }

		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Samples, channels, frequency and stream are ignored, and the clip holds no audio data,
		/// unlike Unity.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}
	}

	/// <summary>
	/// There is no audio device: a played clip is printed by name.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip != null && AudioListener.volume > 0f)
				Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight,
	}
}
