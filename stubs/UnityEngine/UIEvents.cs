// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction) with runtime listeners and scene-set (persistent) calls by method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	/// <summary>
	/// A call set up in the scene, as Unity's inspector stores it: a public method of an object, by name,
	/// with a fixed argument or (when none is given) the event's own argument. Kept by clones, pointing
	/// to the cloned object.
	/// </summary>
	[Serializable]
	public sealed class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;

		internal void Invoke (object eventArg, bool hasEventArg) {
			if (target == null || string.IsNullOrEmpty(methodName)) return;
			MethodInfo zero = null, one = null;
			object arg = hasArgument ? argument : eventArg;
			bool haveArg = hasArgument || hasEventArg;
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)) {
				if (m.Name != methodName) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) zero = m;
				else if (ps.Length == 1 && haveArg && Accepts(ps[0].ParameterType, arg)) one = m;
			}
			MethodInfo chosen = one ?? zero;
			if (chosen == null) {
				Debug.LogWarning("UnityEvent: no method " + methodName + " on " + target.name + " (" + target.GetType().Name + ")");
				return;
			}
			object[] args = null;
			if (chosen == one) {
				Type pt = one.GetParameters()[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt);
				args = new[] { arg };
			}
			try {
				chosen.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
			}
		}

		static bool Accepts (Type pt, object arg) {
			if (arg == null) return !pt.IsValueType;
			if (pt.IsInstanceOfType(arg)) return true;
			return arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) && !(arg is string && pt != typeof(string));
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public int GetPersistentEventCount () { return persistentCalls.Count; }
		public string GetPersistentMethodName (int index) { return persistentCalls[index].methodName; }
		public Object GetPersistentTarget (int index) { return persistentCalls[index].target; }

		/// <summary>Host side: a call set up in the scene, given the event's argument (if the method takes one).</summary>
		public void AddPersistentListener (Object target, string methodName) {
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}
		/// <summary>Host side: a call set up in the scene with a fixed argument.</summary>
		public void AddPersistentListener (Object target, string methodName, object argument) {
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
		}

		protected void InvokePersistent (object arg, bool hasArg) {
			foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(arg, hasArg);
		}

		/// <summary>Removes the listeners added by code (not the ones set up in the scene).</summary>
		public abstract void RemoveAllListeners ();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener (UnityAction call) { if (call != null) calls.Add(call); }
		public void RemoveListener (UnityAction call) { calls.Remove(call); }
		public override void RemoveAllListeners () { calls.Clear(); }

		/// <summary>Calls the scene's calls, then the listeners added by code.</summary>
		public void Invoke () {
			InvokePersistent(null, false);
			foreach (UnityAction a in calls.ToArray()) a();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener (UnityAction<T0> call) { if (call != null) calls.Add(call); }
		public void RemoveListener (UnityAction<T0> call) { calls.Remove(call); }
		public override void RemoveAllListeners () { calls.Clear(); }

		/// <summary>Calls the scene's calls, then the listeners added by code, with the argument.</summary>
		public void Invoke (T0 arg0) {
			InvokePersistent(arg0, true);
			foreach (UnityAction<T0> a in calls.ToArray()) a(arg0);
		}
	}
}
