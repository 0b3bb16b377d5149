// Stand-in for the Unity engine: uGUI (UnityEngine.UI Button, Toggle, ToggleGroup, Slider, Text, Image; RectTransform; UIBehaviour) and UIRecord, through which the host lists and works the controls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.Events;
using UIToggle = UnityEngine.UI.Toggle;

namespace UnityEngine
{
	/// <summary>The transform of a uGUI object; GameObject.AddComponent&lt;RectTransform&gt;() puts it in place of the plain Transform.</summary>
	public sealed class RectTransform : Transform
	{
		/// <summary>Position in the parent's rectangle; here the anchors are taken to meet at the parent's pivot, so it is localPosition's x, y.</summary>
		public Vector2 anchoredPosition {
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the uGUI components. A uGUI object has a RectTransform: one is put in place when the component wakes.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake () {
			if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
		}
		public virtual bool IsActive () { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UnityEngine.EventSystems.UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget = true;
	}

	public class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool supportRichText = true;
		public float lineSpacing = 1f;
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool preserveAspect;
	}

	/// <summary>Base of the controls: interactable, and active only on an active object with the component enabled.</summary>
	public class Selectable : UnityEngine.EventSystems.UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic;
		public virtual bool IsInteractable () { return m_Interactable; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent {}

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> {}

		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		/// <summary>Setting a new value fires onValueChanged; in a group, switching on switches the others off first.</summary>
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null) {
					if (!value && !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()) { m_IsOn = true; return; }
					if (value) m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}
		public ToggleGroup group {
			get { return m_Group; }
			set {
				if (m_Group != null) m_Group.toggles.Remove(this);
				m_Group = value;
				if (value == null) return;
				value.toggles.Add(this);
				if (m_IsOn) value.NotifyToggleOn(this);
			}
		}
		/// <summary>Sets the value without firing onValueChanged (how the scene sets its starting value).</summary>
		public void SetIsOnWithoutNotify (bool value) { m_IsOn = value; }
	}

	/// <summary>Toggles of which one at most is on; without allowSwitchOff the one on can't be switched off.</summary>
	public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour
	{
		public bool allowSwitchOff;
		internal readonly List<Toggle> toggles = new List<Toggle>();

		public void NotifyToggleOn (Toggle toggle) {
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}
		public bool AnyTogglesOn () { return toggles.Exists(t => t.isOn); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> {}

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		float Clamp (float v) {
			v = Mathf.Clamp(v, m_MinValue, m_MaxValue);
			return m_WholeNumbers ? Mathf.Round(v) : v;
		}
		void Set (float v, bool notify) {
			v = Clamp(v);
			if (m_Value == v) return;
			m_Value = v;
			if (notify) onValueChanged.Invoke(v);
		}

		public float minValue { get { return m_MinValue; } set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value, true); } }
		/// <summary>Clamped to minValue..maxValue (rounded with wholeNumbers); a change fires onValueChanged.</summary>
		public float value { get { return m_Value; } set { Set(value, true); } }
		public float normalizedValue {
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}
		public void SetValueWithoutNotify (float input) { Set(input, false); }
	}

	/// <summary>One uGUI control or text on an active object, for the host's printout.</summary>
	public sealed class UIEntry
	{
		/// <summary>Button, Toggle, Slider, Text or Image.</summary>
		public string Kind;
		/// <summary>The GameObject's name and its path from the root ("Canvas/Options/Sound").</summary>
		public string Name, Path;
		/// <summary>The text shown: a Text's own, or a control's first child Text.</summary>
		public string Text;
		/// <summary>Toggle "on"/"off", slider value (with its range), image fill; else null.</summary>
		public string Value;
		public bool Interactable = true;
		public Component Component;

		public override string ToString () {
			StringBuilder sb = new StringBuilder(Kind).Append(' ').Append(Path);
			if (!string.IsNullOrEmpty(Text)) sb.Append(" \"").Append(Text.Replace("\n", "\\n")).Append('"');
			if (Value != null) sb.Append(" = ").Append(Value);
			if (!Interactable) sb.Append(" (not interactable)");
			return sb.ToString();
		}
	}

	/// <summary>The host's side of uGUI: lists the active controls and clicks, toggles or slides one by its GameObject's name (or path).</summary>
	public static class UIRecord
	{
		static string F (float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

		static string PathOf (Transform t) {
			string p = t.name;
			for (Transform a = t.parent; a != null; a = a.parent) p = a.name + "/" + p;
			return p;
		}

		static string ChildText (Component c) {
			foreach (Text t in c.GetComponentsInChildren<Text>())
				if (t.isActiveAndEnabled) return t.text;
			return null;
		}

		/// <summary>Every enabled uGUI control and text on an active object in the scene, in scene order. Texts inside a listed control are folded into it.</summary>
		public static List<UIEntry> List () {
			List<UIEntry> res = new List<UIEntry>();
			HashSet<Text> folded = new HashSet<Text>();
			List<Component> found = new List<Component>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (!c.destroyed && (c is Selectable || c is Text || c is Image) && ((Behaviour)c).enabled) found.Add(c);
			}
			foreach (Component c in found)
				if (c is Selectable)
					foreach (Text t in c.GetComponentsInChildren<Text>()) { folded.Add(t); break; }
			foreach (Component c in found) {
				UIEntry e = new UIEntry { Kind = c.GetType().Name, Name = c.gameObject.name, Path = PathOf(c.transform), Component = c };
				if (c is Selectable s) {
					e.Interactable = s.IsInteractable();
					e.Text = ChildText(c);
					if (c is UIToggle tg) e.Value = tg.isOn ? "on" : "off";
					else if (c is Slider sl) e.Value = F(sl.value) + " (" + F(sl.minValue) + ".." + F(sl.maxValue) + ")";
				} else if (c is Text tx) {
					if (folded.Contains(tx)) continue;
					e.Text = tx.text;
				} else if (c is Image im) {
					if (im.fillAmount >= 1f) continue;
					e.Value = "fill " + F(im.fillAmount);
				}
				res.Add(e);
			}
			return res;
		}

		/// <summary>The list, one a line.</summary>
		public static string Describe () {
			StringBuilder sb = new StringBuilder();
			foreach (UIEntry e in List()) sb.AppendLine(e.ToString());
			return sb.ToString();
		}

		/// <summary>The active, enabled control of this type whose GameObject has this name or path (any case), or null.</summary>
		public static T Find<T> (string name) where T : Selectable {
			T byName = null;
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				T c = go.GetComponent<T>();
				if (c == null || !c.enabled) continue;
				if (string.Equals(PathOf(go.transform), name, StringComparison.OrdinalIgnoreCase)) return c;
				if (byName == null && string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase)) byName = c;
			}
			return byName;
		}

		/// <summary>Why the last Click, Toggle or Slide did nothing (null when it worked).</summary>
		public static string LastError { get; private set; }

		static bool Use (Selectable s, string kind, string name, Action act) {
			if (s == null) LastError = "no active " + kind + " named " + name;
			else if (!s.IsActive()) LastError = kind + " " + name + " is not active";
			else if (!s.IsInteractable()) LastError = kind + " " + name + " is not interactable";
			else {
				LastError = null;
				try { act(); } catch (Exception e) { Engine.ReportException(e); }
				return true;
			}
			return false;
		}

		/// <summary>Clicks a Button (fires onClick). False (see LastError) when there is no such active, interactable button.</summary>
		public static bool Click (string name) {
			Button b = Find<Button>(name);
			return Use(b, "Button", name, () => b.onClick.Invoke());
		}

		/// <summary>Flips a Toggle's isOn (firing onValueChanged). False (see LastError) when there is no such active, interactable toggle.</summary>
		public static bool Toggle (string name) {
			UIToggle t = Find<UIToggle>(name);
			return Use(t, "Toggle", name, () => t.isOn = !t.isOn);
		}

		/// <summary>Sets a Slider's value (clamped; a change fires onValueChanged). False (see LastError) when there is no such active, interactable slider.</summary>
		public static bool Slide (string name, float value) {
			Slider s = Find<Slider>(name);
			return Use(s, "Slider", name, () => s.value = value);
		}
	}
}
