// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum HideFlags { None = 0, HideAndDontSave = 61, DontSave = 52 }

	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID () { return id; }
		public override int GetHashCode () { return id; }
		public override bool Equals (object other) { return ReferenceEquals(this, other); }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public static bool operator == (Object a, Object b) {
			if (IsNull(a)) return IsNull(b);
			return !IsNull(b) && ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static void Destroy (Object obj) { Destroy(obj, 0f); }
		public static void Destroy (Object obj, float t) {
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate (Object obj) {
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}
		public static void DestroyObject (Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject ?? (obj is Component c ? c.gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate (Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone(original, position, rotation);
		}
		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Engine.Clone(original, position, rotation);
		}

		public static Object FindObjectOfType (Type type) {
			foreach (Object o in Engine.FindObjects(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType (Type type) {
			// The array has the asked element type, as in Unity, so `as AudioSource[]` works.
			List<Object> all = Engine.FindObjects(type);
			Object[] res = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, all.Count) : new Object[all.Count];
			all.CopyTo(res);
			return res;
		}
		public static T[] FindObjectsOfType<T> () where T : Object {
			List<Object> all = Engine.FindObjects(typeof(T));
			T[] res = new T[all.Count];
			for (int i = 0; i < res.Length; i++) res[i] = (T)all[i];
			return res;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		/// <summary>A prefab or other asset: kept out of the scene, its scripts never run.</summary>
		internal bool isAsset;
		Transform tr;
		string tagName = "Untagged";

		public GameObject () : this("New Game Object") {}
		public GameObject (string name) : this(name, new Type[0]) {}
		public GameObject (string name, params Type[] types) {
			this.name = name;
			isAsset = Engine.buildingAsset;
			tr = new Transform();
			tr.Attach(this);
			components.Add(tr);
			Engine.Register(this);
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored as the layer in this stub, unlike Unity, which accepts only layers 0
		/// to 31 and logs an error for any other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string becomes the tag in this stub, unlike Unity, which throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		/// <summary>
		/// A tag that is not defined just compares false here, unlike Unity, which also logs an
		/// error for it.
		/// </summary>
		public bool CompareTag (string t) { return tagName == t; }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy {
			get {
				for (Transform t = tr; t != null; t = t.parent)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}
		internal bool InScene { get { return !destroyed && !tr.root.gameObject.isAsset; } }
		internal bool Live { get { return InScene && activeInHierarchy; } }

		public void SetActive (bool value) {
			if (value == activeSelfFlag) return;
			bool wasLive = Live;
			activeSelfFlag = value;
			if (!InScene) return;
			if (!wasLive && Live) Engine.Activate(this);
			else if (wasLive && !Live) Engine.Deactivate(this);
		}
		public void SetActiveRecursively (bool value) {
			foreach (Transform t in tr.GetComponentsInChildren<Transform>(true)) t.gameObject.activeSelfFlag = value;
			activeSelfFlag = !value;
			SetActive(value);
		}

		public Component AddComponent (Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) return SwapTransform(type);
			Component c = Engine.NewComponent(type);
			c.Attach(this);
			components.Add(c);
			if (Live && !Engine.loading) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>Adding a Transform subclass (RectTransform) puts it in place of the plain Transform, as in Unity.</summary>
		Transform SwapTransform (Type type) {
			if (type.IsInstanceOfType(tr)) return tr;
			Transform t = (Transform)Engine.NewComponent(type);
			t.Attach(this);
			tr.HandOver(t);
			components[components.IndexOf(tr)] = t;
			tr.destroyed = true;
			tr = t;
			return t;
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T> () { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent (string type) {
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents (Type type) { return tr.GetComponents(type); }
		public T[] GetComponents<T> () { return tr.GetComponents<T>(); }
		public T GetComponentInChildren<T> () { return tr.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren (Type type) { return tr.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T> () { return tr.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return tr.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () { return tr.GetComponentInParent<T>(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage (string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage (string method, object value, SendMessageOptions options) {
			if (!Messages.Send(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}
		public void BroadcastMessage (string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		public void BroadcastMessage (string method, object value, SendMessageOptions options) {
			bool any = false;
			foreach (Transform t in tr.GetComponentsInChildren<Transform>())
				any |= Messages.Send(t.gameObject, method, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + method + " has no receiver on " + name);
		}
		public void SendMessageUpwards (string method) { SendMessageUpwards(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards (string method, object value) { SendMessageUpwards(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards (string method, object value, SendMessageOptions options) {
			bool any = false;
			for (Transform t = tr; t != null; t = t.parent)
				any |= Messages.Send(t.gameObject, method, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + method + " has no receiver on " + name);
		}

		public static GameObject Find (string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = Find(parts[0]);
				Transform child = root != null ? root.transform.Find(parts[1]) : null;
				return child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
			}
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tagName == tag && go.activeInHierarchy) res.Add(go);
			return res.ToArray();
		}
	}

	public class Component : Object
	{
		GameObject owner;
		internal void Attach (GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag (string t) { return owner.CompareTag(t); }

		public Component GetComponent (Type type) { return owner.GetComponent(type); }
		public T GetComponent<T> () { return owner.GetComponent<T>(); }
		public Component GetComponent (string type) { return owner.GetComponent(type); }
		public Component[] GetComponents (Type type) {
			List<Component> res = new List<Component>();
			foreach (Component c in owner.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) res.Add(c);
			return res.ToArray();
		}
		public T[] GetComponents<T> () {
			List<T> res = new List<T>();
			foreach (Component c in owner.components)
				if (!c.destroyed && c is T t) res.Add(t);
			return res.ToArray();
		}
		public Component GetComponentInChildren (Type type) {
			foreach (Transform t in Tree(false)) {
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T> () { return (T)(object)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) {
			List<T> res = new List<T>();
			foreach (Transform t in Tree(includeInactive))
				foreach (Component c in t.gameObject.components)
					if (!c.destroyed && c is T x) res.Add(x);
			return res.ToArray();
		}
		public Component[] GetComponentsInChildren (Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive) {
			List<Component> res = new List<Component>();
			foreach (Transform t in Tree(includeInactive))
				foreach (Component c in t.gameObject.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) res.Add(c);
			return res.ToArray();
		}
		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>This object and its descendants, depth first; inactive ones only when asked.</summary>
		internal List<Transform> Tree (bool includeInactive) {
			List<Transform> res = new List<Transform>();
			Collect(transform, includeInactive, res);
			return res;
		}
		static void Collect (Transform t, bool includeInactive, List<Transform> res) {
			if (t.gameObject.destroyed) return;
			if (!includeInactive && !t.gameObject.activeSelfFlag) return;
			res.Add(t);
			foreach (Transform c in t.children) Collect(c, includeInactive, res);
		}

		public void SendMessage (string method) { owner.SendMessage(method); }
		public void SendMessage (string method, object value) { owner.SendMessage(method, value); }
		public void SendMessage (string method, SendMessageOptions options) { owner.SendMessage(method, options); }
		public void SendMessage (string method, object value, SendMessageOptions options) { owner.SendMessage(method, value, options); }
		public void BroadcastMessage (string method) { owner.BroadcastMessage(method); }
		public void BroadcastMessage (string method, object value) { owner.BroadcastMessage(method, value); }
		public void BroadcastMessage (string method, SendMessageOptions options) { owner.BroadcastMessage(method, options); }
		public void BroadcastMessage (string method, object value, SendMessageOptions options) { owner.BroadcastMessage(method, value, options); }
		public void SendMessageUpwards (string method) { owner.SendMessageUpwards(method); }
		public void SendMessageUpwards (string method, object value) { owner.SendMessageUpwards(method, value); }
		public void SendMessageUpwards (string method, object value, SendMessageOptions options) { owner.SendMessageUpwards(method, value, options); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public AudioSource audio { get { return owner.audio; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Light light { get { return owner.light; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.Live && !Engine.loading) {
					if (value) Engine.Enable(mb); else Engine.Disable(mb);
				}
			}
		}
		internal bool enabledRaw { set { enabledFlag = value; } }
		public bool isActiveAndEnabled { get { return enabledFlag && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabledCalled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value) {
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public Coroutine StartCoroutine_Auto (IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine (string methodName) {
			foreach (Coroutine c in coroutines) if (c.methodName == methodName) c.done = true;
		}
		public void StopCoroutine (IEnumerator routine) {
			foreach (Coroutine c in coroutines) if (c.Holds(routine)) c.done = true;
		}
		public void StopCoroutine (Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines () { foreach (Coroutine c in coroutines) c.done = true; }

		public void Invoke (string methodName, float time) { invokes.Add(new Engine.Invocation(methodName, time, -1f)); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			invokes.Add(new Engine.Invocation(methodName, time, repeatRate));
		}
		public void CancelInvoke () { foreach (Engine.Invocation i in invokes) i.cancelled = true; }
		public void CancelInvoke (string methodName) {
			foreach (Engine.Invocation i in invokes) if (i.method == methodName) i.cancelled = true;
		}
		public bool IsInvoking (string methodName) {
			foreach (Engine.Invocation i in invokes) if (i.method == methodName && !i.cancelled) return true;
			return false;
		}

		public static void print (object message) { Debug.Log(message); }
	}

	/// <summary>Finds and calls script methods by name, as Unity's messages do.</summary>
	public static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>The method with this name taking at most maxArgs arguments (preferring the most).</summary>
		public static MethodInfo Find (Type type, string name, int maxArgs) {
			var key = (type, name, maxArgs);
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n > maxArgs) continue;
					if (found == null || n > found.GetParameters().Length) found = m;
				}
				if (found != null) break;
			}
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the method on every enabled script of the object; true if any had it.</summary>
		public static bool Send (GameObject go, string method, object value) {
			bool any = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				MethodInfo m = Find(c.GetType(), method, 1);
				if (m == null) continue;
				any = true;
				Call(mb, m, value);
			}
			return any;
		}

		internal static object Call (MonoBehaviour target, MethodInfo m, object value) {
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				if (value != null && !pt.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
					value = Convert.ChangeType(value, pt);
				args = new[] { value };
			}
			try {
				object res = m.Invoke(target, args);
				if (res is IEnumerator routine) Engine.StartCoroutine(target, routine, null);
				return res;
			} catch (TargetInvocationException e) {
				Engine.ReportException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
