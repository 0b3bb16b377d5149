// Stand-in for the Unity engine: the player loop (lifecycle messages, coroutines, invokes, destruction,
// scene loads at frame end, cloning). Driven by the host program, which builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction {}
	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal bool done;
		internal int stepFrame;

		internal bool Holds (IEnumerator routine) { return stack.Contains(routine); }
	}

	public static class Engine
	{
		internal class Invocation
		{
			internal string method;
			internal float time, rate;
			internal bool cancelled;
			internal Invocation (string method, float delay, float rate) {
				this.method = method; this.time = Time.time + delay; this.rate = rate;
			}
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
		static float fixedAccumulator;
		internal static bool buildingAsset;
		internal static bool loading;
		static string pendingLevel;

		/// <summary>Builds a scene by name; set by the host. Returns false for an unknown scene.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Called by the physics stand-in each fixed step.</summary>
		public static Action PhysicsStep;
		/// <summary>Called after each frame's OnGUI pass starts and ends, for the IMGUI stand-in.</summary>
		public static Action BeginGUI, EndGUI;
		/// <summary>Called at the end of each frame, for the input stand-in.</summary>
		public static Action EndOfFrame;
		public static Action<Exception> ExceptionHandler;
		public static string CurrentScene { get; private set; }
		public static int CurrentSceneIndex { get; private set; }
		public static List<string> SceneNames = new List<string>();

		internal static void Register (GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects () {
			foreach (GameObject go in objects.ToArray()) if (go.InScene) yield return go;
		}
		internal static List<Object> FindObjects (Type type) {
			List<Object> res = new List<Object>();
			foreach (GameObject go in SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) res.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) res.Add(c);
			}
			return res;
		}

		public static void ReportException (Exception e) {
			if (ExceptionHandler != null) ExceptionHandler(e);
			else Debug.LogError(e.ToString());
		}

		/// <summary>Creates an asset (prefab) tree: its objects stay out of the scene until instantiated.</summary>
		public static GameObject CreateAsset (Func<GameObject> build) {
			bool was = buildingAsset;
			buildingAsset = true;
			try { return build(); } finally { buildingAsset = was; }
		}

		internal static Component NewComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour) FillSerialized(c, 0);
			return c;
		}

		/// <summary>
		/// As the engine's serializer does, a script's serialized fields are never null: strings are
		/// empty, arrays and lists empty, styles and [Serializable] classes made.
		/// </summary>
		static void FillSerialized (object target, int depth) {
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (depth < 4 && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
					         && (ft == typeof(GUIStyle) || ft.IsDefined(typeof(SerializableAttribute), false))
					         && ft.GetConstructor(Type.EmptyTypes) != null) {
						v = Activator.CreateInstance(ft);
						FillSerialized(v, depth + 1);
					}
					if (v != null) f.SetValue(target, v);
				}
		}

		// ---- lifecycle ----

		static void CallIf (MonoBehaviour mb, string method) {
			MethodInfo m = Messages.Find(mb.GetType(), method, 0);
			if (m != null) Messages.Call(mb, m, null);
		}

		internal static void Wake (Component c) {
			if (!(c is MonoBehaviour mb)) { Presentation.Wake(c); return; }
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; CallIf(mb, "Awake"); }
			if (mb.enabled && !mb.onEnabledCalled && mb.gameObject.Live && !mb.destroyed) { mb.onEnabledCalled = true; CallIf(mb, "OnEnable"); }
		}
		internal static void Enable (MonoBehaviour mb) {
			if (!mb.awoken) { Wake(mb); return; }
			if (!mb.onEnabledCalled) { mb.onEnabledCalled = true; CallIf(mb, "OnEnable"); }
		}
		internal static void Disable (MonoBehaviour mb) {
			if (mb.onEnabledCalled) { mb.onEnabledCalled = false; CallIf(mb, "OnDisable"); }
		}
		internal static void Activate (GameObject go) {
			foreach (Transform t in go.transform.Tree(false))
				foreach (Component c in t.gameObject.components.ToArray()) Wake(c);
		}
		internal static void Deactivate (GameObject go) {
			foreach (Transform t in go.transform.Tree(true))
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb) {
						Disable(mb);
						// Coroutines stop when their object is deactivated.
						foreach (Coroutine co in mb.coroutines) co.done = true;
					} else Presentation.Sleep(c);
		}

		/// <summary>Runs Awake and OnEnable for every object built while loading, in creation order.</summary>
		public static void FinishLoading () {
			loading = false;
			foreach (GameObject go in objects.ToArray())
				if (go.Live) foreach (Component c in go.components.ToArray()) Wake(c);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy (Object obj, float t) { pendingDestroy.Add((obj, Time.time + t)); }

		internal static void DestroyNow (Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.destroyed = true;
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			} else if (obj is Transform tr) {
				DestroyNow(tr.gameObject);
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb) {
					if (mb.gameObject.Live) Disable(mb);
					if (mb.awoken) CallIf(mb, "OnDestroy");
					foreach (Coroutine co in mb.coroutines) co.done = true;
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		// ---- cloning ----

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a component, such as a ScriptableObject or
			// a material, comes back as the same object here, whereas Unity's Instantiate returns
			// a new copy of it.
			if (src == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool was = buildingAsset;
			buildingAsset = false;
			GameObject copy;
			try { copy = CopyTree(src, null, map); } finally { buildingAsset = was; }
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.Live && !loading) Activate(copy);
			return map[original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject dst = new GameObject(src.name);
			if (src.transform.GetType() != typeof(Transform)) dst.AddComponent(src.transform.GetType());
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeSelfFlag = src.activeSelfFlag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.SetParent(parent, false);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component nc = NewComponent(c.GetType());
				nc.Attach(dst);
				dst.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map) {
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every instance field is copied here, private non-serialized ones included,
					// whereas Unity's Instantiate carries over only serialized fields and leaves
					// the others at their defaults.
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
			if (src is Behaviour b) ((Behaviour)dst).enabledRaw = b.enabled;
		}

		static object CopyValue (object v, Dictionary<Object, Object> map, int depth) {
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			// Past three levels of nesting, plain objects are returned shared instead of copied;
			// Unity's serializer copies nested serializable data deeper than this.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate || depth > 3) return v;
			if (v is Array arr) {
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IDictionary dict && t.IsGenericType) {
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1);
				return copy;
			}
			if (v is IList list && t.IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(CopyValue(e, map, depth + 1));
				return copy;
			}
			if (t.IsSerializable && !(v is IEnumerable)) {
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName) {
			Coroutine co = new Coroutine { owner = owner, methodName = methodName, stepFrame = frame };
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
		static void Advance (Coroutine co) {
			co.waitingFor = null;
			while (!co.done) {
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; break; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception e) { ReportException(e); co.done = true; break; }
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				co.waitingFor = y ?? (object)"frame";
				break;
			}
			if (co.done) co.owner.coroutines.Remove(co);
		}

		static bool Ready (Coroutine co, string phase) {
			object w = co.waitingFor;
			if (w is WaitForFixedUpdate) return phase == "fixed";
			if (w is WaitForEndOfFrame) return phase == "end";
			if (phase != "update") return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeTime;
			if (w is Coroutine other) return other.done;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void RunCoroutines (string phase) {
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb)
						foreach (Coroutine co in mb.coroutines.ToArray()) {
							if (co.done) { mb.coroutines.Remove(co); continue; }
							if (co.stepFrame == frame && phase == "update") continue;
							if (Ready(co, phase)) { co.stepFrame = frame; Advance(co); }
						}
		}

		static void RunInvokes () {
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.invokes.Count > 0)
						foreach (Invocation inv in mb.invokes.ToArray()) {
							if (inv.cancelled) { mb.invokes.Remove(inv); continue; }
							if (Time.time < inv.time) continue;
							if (!mb.isActiveAndEnabled && inv.rate >= 0) continue;
							if (inv.rate < 0) mb.invokes.Remove(inv); else inv.time += Mathf.Max(inv.rate, 0.0001f);
							MethodInfo m = Messages.Find(mb.GetType(), inv.method, 0);
							if (m != null) Messages.Call(mb, m, null);
						}
		}

		// ---- the frame ----

		static int frame;
		public static int FrameCount { get { return frame; } }

		static List<MonoBehaviour> Running () {
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && mb.awoken) res.Add(mb);
			return res;
		}

		static void CallAll (string method) {
			foreach (MonoBehaviour mb in Running()) {
				if (mb.destroyed || !mb.isActiveAndEnabled || !mb.started) continue;
				CallIf(mb, method);
			}
		}

		/// <summary>Runs one frame of game time.</summary>
		public static void Step () {
			frame++;
			// Each frame advances by Time.frameDelta rather than by measured elapsed time as in
			// Unity, so deltaTime, unscaledTime and realtimeSinceStartup move in equal steps.
			float dt = Time.frameDelta * Time.timeScale;
			Time.deltaTime = dt;
			Time.unscaledTime += Time.frameDelta;
			Time.realtimeSinceStartup += Time.frameDelta;

			foreach (MonoBehaviour mb in Running()) {
				if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				CallIf(mb, "Start");
			}

			fixedAccumulator += dt;
			// Unity caps the fixed-step catch-up at Time.maximumDeltaTime, but this loop runs as
			// many fixed steps as the accumulated time allows.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				CallAll("FixedUpdate");
				if (PhysicsStep != null) PhysicsStep();
				RunCoroutines("fixed");
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixed = false;
			}
			Time.time += dt;

			CallAll("Update");
			RunInvokes();
			WWW.Settle();
			RunCoroutines("update");
			CallAll("LateUpdate");
			Presentation.Render();
			if (BeginGUI != null) BeginGUI();
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) {
					MethodInfo m = Messages.Find(mb.GetType(), "OnGUI", 0);
					if (m != null) { GUIState.current = mb; Messages.Call(mb, m, null); }
				}
			GUIState.current = null;
			if (EndGUI != null) EndGUI();
			RunCoroutines("end");

			foreach (var d in pendingDestroy.ToArray())
				if (d.time <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
			if (EndOfFrame != null) EndOfFrame();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; DoLoad(level); }
		}

		// ---- scenes ----

		internal static void RequestLoad (string level) { pendingLevel = level; }

		/// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the named scene.</summary>
		public static void DoLoad (string level) {
			foreach (GameObject go in objects.ToArray())
				if (go.InScene && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			pendingDestroy.RemoveAll(d => !d.obj || d.obj.destroyed);
			CurrentScene = level;
			CurrentSceneIndex = SceneNames.IndexOf(level);
			Debug.Log("[scene] " + level);
			loading = true;
			try {
				if (SceneBuilder == null || !SceneBuilder(level)) Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
			} finally {
				FinishLoading();
			}
		}

		/// <summary>Forgets every object and resets time: for a fresh start in the same process.</summary>
		public static void Reset () {
			objects.Clear();
			pendingDestroy.Clear();
			pendingLevel = null;
			fixedAccumulator = 0;
			frame = 0;
			loading = false;
			buildingAsset = false;
			Time.ResetClock();
		}
	}

	/// <summary>Which script's OnGUI is running, for the IMGUI stand-in.</summary>
	public static class GUIState { public static MonoBehaviour current; }
}
