// Stand-in for the Unity engine (headless): objects, the hierarchy, components and the script
// life cycle (Awake, OnEnable, Start, Update, OnDisable, coroutines, Invoke, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>
		/// Compares references only, so here a destroyed object never equals null through Equals;
		/// Unity's Equals treats a destroyed object as equal to null, as its == does.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Engine.CloneHierarchy(source, null, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			Engine.CopyFields(copies);
			copy.SetActive(source.activeSelf);
			return component != null ? copies[component] : copy;
		}

		/// <summary>
		/// Destruction takes effect at once in this stub, before the call returns, whereas Unity
		/// delays it until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Engine.Deactivate(go);
				Engine.MarkDestroyed(go);
				go.transform.SetParent(null, false);
				return;
			}
			Component component = (Component)obj;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour.Sleep();
				Engine.Send(behaviour, "OnDestroy", null);
				Engine.behaviours.Remove(behaviour);
			}
			component.gameObject.components.Remove(component);
			component.destroyed = true;
		}

		/// <summary>
		/// Empty here, unlike Unity, where the target object is kept when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		/// <summary>
		/// Objects of that type on active game objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (T item in Resources.FindObjectsOfTypeAll<T>())
			{
				GameObject go = item is Component ? (item as Component).gameObject : item as GameObject;
				if (go.activeInHierarchy)
					result.Add(item);
			}
			return result.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		private bool active = true;
		private Transform ownTransform;

		public int layer;
		/// <summary>
		/// Any string is accepted here, whereas Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			this.components.Add(ownTransform);
			Engine.objects.Add(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			if (value)
			{
				active = true;
				Engine.Activate(this);
			}
			else
			{
				Engine.Deactivate(this);
				active = false;
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null)
					AddComponent(require.m_Type0 == typeof(Renderer) ? typeof(MeshRenderer) : require.m_Type0);
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Engine.behaviours.Add(behaviour);
				if (activeInHierarchy)
					behaviour.Wake();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
					return (T)(object)component;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
					return component;
			}
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			CollectComponents(this, includeInactive, result);
			return result.ToArray();
		}

		private static void CollectComponents<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component component in go.components)
			{
				if (component is T)
					result.Add((T)(object)component);
			}
			foreach (Transform child in go.transform)
				CollectComponents(child.gameObject, includeInactive, result);
		}

		/// <summary>
		/// Calls the method on every script of this object; nothing is sent to an inactive object.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
					Engine.Send(component, methodName, value);
			}
		}

		/// <summary>
		/// Matches the whole name only, whereas Unity also reads a name containing '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();
		private Quaternion rotationValue = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation
		{
			get { return rotationValue; }
			set
			{
				float length = Mathf.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
				rotationValue = length < 1e-6f ? Quaternion.identity : new Quaternion(value.x / length, value.y / length, value.z / length, value.w / length);
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (ReferenceEquals(newParent, parentTransform))
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				localRotation = newParent == null ? worldRotation : Quaternion.Inverse(newParent.rotation) * worldRotation;
				localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
			}
			if (wasActive && !gameObject.activeInHierarchy)
				Engine.Deactivate(gameObject);
			else if (!wasActive && gameObject.activeInHierarchy)
				Engine.Activate(gameObject);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotation) * (local - localPosition), localScale);
		}

		/// <summary>
		/// A zero scale (a page squeezed by its effect) maps to zero instead of infinity.
		/// </summary>
		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.parent = null;
		}

		/// <summary>
		/// Finds a direct child by name, or a path of names separated by '/'.
		/// </summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						found = child;
						break;
					}
				}
				if (found == null)
					return null;
				current = found;
			}
			return current;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (behaviour != null && behaviour.awoken && gameObject.activeInHierarchy)
				{
					if (value)
						behaviour.SendEnable();
					else
						behaviour.SendDisable();
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		private bool enableSent;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake", null);
			}
			if (enabled && gameObject.activeInHierarchy)
				SendEnable();
		}

		internal void SendEnable()
		{
			if (enableSent)
				return;
			enableSent = true;
			Engine.Send(this, "OnEnable", null);
		}

		internal void SendDisable()
		{
			if (!enableSent)
				return;
			enableSent = false;
			Engine.Send(this, "OnDisable", null);
		}

		/// <summary>
		/// Deactivation: OnDisable, and the coroutines and pending Invokes stop.
		/// </summary>
		internal void Sleep()
		{
			SendDisable();
			StopAllCoroutines();
			invokes.Clear();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			IEnumerator routine = (IEnumerator)Engine.Send(this, methodName, value);
			Coroutine coroutine = StartCoroutine(routine);
			if (coroutine != null)
				coroutine.methodName = methodName;
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.methodName == methodName)
					StopCoroutine(coroutine);
			}
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			coroutine.done = true;
			coroutines.Remove(coroutine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
				StopCoroutine(coroutine);
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
		}

		public void CancelInvoke()
		{
			invokes.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invokes.RemoveAll(item => item.Key == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return invokes.Exists(item => item.Key == methodName);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// A running IEnumerator: null or a number waits one frame, WaitForSeconds that long, a nested
	/// IEnumerator runs inside, and another Coroutine until it ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		private MonoBehaviour owner;
		private Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private float resumeTime;
		private Coroutine waitFor;
		private int lastFrame;
		internal string methodName;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready
		{
			get { return !done && lastFrame != Time.frameCount && Time.time + 1e-4f >= resumeTime && (waitFor == null || waitFor.done); }
		}

		internal void Step()
		{
			lastFrame = Time.frameCount;
			waitFor = null;
			while (stack.Count > 0 && !done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					stack.Clear();
				}
				if (!more)
				{
					if (stack.Count > 0)
						stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				WaitForSeconds wait = current as WaitForSeconds;
				resumeTime = wait != null ? Time.time + wait.seconds : 0f;
				waitFor = current as Coroutine;
				return;
			}
			done = true;
			owner.coroutines.Remove(this);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
