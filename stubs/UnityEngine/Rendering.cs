// Stand-in for the Unity engine's rendering classes: Renderer, Material, Shader, Texture, Mesh, Light, TextMesh, settings, Gizmos (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	/// <summary>What the engine does each frame and at activation for the components that draw, sound or animate.</summary>
	internal static class Presentation
	{
		/// <summary>Components whose object is live and whose "awake" (play on awake) has been done.</summary>
		static readonly HashSet<Component> awake = new HashSet<Component>();
		static HashSet<Renderer> visible = new HashSet<Renderer>();

		/// <summary>Called by the engine when a non-script component wakes or its object becomes active.</summary>
		internal static void Wake (Component c) {
			if (c.destroyed || c.gameObject == null || !c.gameObject.Live || Engine.loading) return;
			if (!awake.Add(c)) return;
			if (c is AudioSource a) a.OnAwake();
			else if (c is ParticleSystem p) p.OnAwake();
			else if (c is Animation an) an.OnAwake();
		}

		/// <summary>Called by the engine when a non-script component's object stops being active.</summary>
		internal static void Sleep (Component c) {
			if (!awake.Remove(c)) return;
			if (c is AudioSource a) a.Stop();
			else if (c is ParticleSystem p) { p.Stop(false); p.Clear(false); }
			else if (c is Animation an) an.Stop();
		}

		internal static bool IsVisible (Renderer r) { return visible.Contains(r); }

		/// <summary>The render pass: works out which renderers some camera sees and sends
		/// OnBecameVisible / OnBecameInvisible to the objects whose renderer changed.</summary>
		internal static void Render () {
			Camera[] cams = Camera.allCameras;
			HashSet<Component> present = new HashSet<Component>();
			List<Renderer> all = new List<Renderer>();
			foreach (GameObject go in Engine.SceneObjects())
				foreach (Component c in go.components) {
					if (c.destroyed) continue;
					present.Add(c);
					if (c is Renderer r) all.Add(r);
				}
			awake.RemoveWhere(c => !present.Contains(c));
			HashSet<Renderer> seen = new HashSet<Renderer>();
			foreach (Renderer r in all) if (r.SeenBy(cams)) seen.Add(r);
			HashSet<Renderer> before = visible;
			visible = seen;
			foreach (Renderer r in all) {
				bool now = seen.Contains(r);
				if (now == before.Contains(r) || r.destroyed || !r.gameObject.Live) continue;
				Messages.Send(r.gameObject, now ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}
	}

	public class Renderer : Component
	{
		bool enabledFlag = true;
		Material[] mats = new Material[0];

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material[] sharedMaterials {
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>This renderer's own copy of its first material, made on first use (as in Unity).</summary>
		public Material material {
			get {
				if (mats.Length == 0 || mats[0] == null) return null;
				if (mats[0].owner != this) mats[0] = Instance(mats[0]);
				return mats[0];
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials {
			get {
				for (int i = 0; i < mats.Length; i++)
					if (mats[i] != null && mats[i].owner != this) mats[i] = Instance(mats[i]);
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
		}
		Material Instance (Material m) {
			Material copy = new Material(m);
			copy.name = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)";
			copy.owner = this;
			return copy;
		}

		/// <summary>World bounds: the mesh bounds (or a unit cube) put through the transform.</summary>
		public Bounds bounds {
			get {
				MeshFilter mf = gameObject.GetComponent<MeshFilter>();
				Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = local.center, e = local.extents;
				Bounds res = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					res.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return res;
			}
		}

		/// <summary>Seen by some camera in the last render pass.</summary>
		public bool isVisible { get { return Presentation.IsVisible(this); } }

		internal bool SeenBy (Camera[] cams) {
			if (!enabledFlag || !gameObject.Live) return false;
			Bounds b = bounds;
			float radius = b.extents.magnitude;
			foreach (Camera cam in cams)
				if (cam.Sees(b.center, radius, gameObject.layer)) return true;
			return false;
		}
	}

	public class MeshRenderer : Renderer {}

	public class TrailRenderer : Renderer {}

	public class MeshFilter : Component
	{
		Mesh shared;
		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
		/// <summary>This filter's own copy of its mesh, made on first use (as in Unity).</summary>
		public Mesh mesh {
			get {
				if (shared == null) { shared = new Mesh(); shared.owner = this; }
				else if (shared.owner != this) {
					Mesh copy = new Mesh(shared);
					copy.owner = this;
					shared = copy;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public sealed class Mesh : Object
	{
		internal MeshFilter owner;
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		int[] tris = new int[0];
		Bounds box;

		public Mesh () { name = ""; }
		internal Mesh (Mesh src) {
			name = src.name + " Instance";
			verts = (Vector3[])src.verts.Clone();
			norms = (Vector3[])src.norms.Clone();
			tris = (int[])src.tris.Clone();
			box = src.box;
		}

		public Vector3[] vertices {
			get { return (Vector3[])verts.Clone(); }
			set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
		}
		public Vector3[] normals {
			get { return (Vector3[])norms.Clone(); }
			set { norms = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}
		public int[] triangles {
			get { return (int[])tris.Clone(); }
			set { tris = value == null ? new int[0] : (int[])value.Clone(); }
		}
		public Bounds bounds { get { return box; } set { box = value; } }

		public void RecalculateBounds () {
			if (verts.Length == 0) { box = new Bounds(); return; }
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			box = b;
		}
		/// <summary>Each vertex normal is the normalized sum of the face normals of its triangles.</summary>
		public void RecalculateNormals () {
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		Shader (string name) { this.name = name; }
		/// <summary>The shader of that name (every name is found: there is no drawing).</summary>
		public static Shader Find (string name) {
			if (name == null) return null;
			if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader(name);
			return s;
		}
	}

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Shader shader { get; set; }

		public Material (Shader shader) { this.shader = shader; name = ""; }
		public Material (Material source) {
			name = source.name;
			shader = source.shader;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
			foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
			foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
		}
		/// <summary>For the host: a material with a name (and a diffuse shader).</summary>
		public Material (string name) : this(Shader.Find("Diffuse")) { this.name = name; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetColor (string property, Color value) { colors[property] = value; }
		/// <summary>An unset colour reads as white, the usual shader default.</summary>
		public Color GetColor (string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
		public void SetFloat (string property, float value) { floats[property] = value; }
		public float GetFloat (string property) { return floats.TryGetValue(property, out float f) ? f : 0f; }
		public void SetTexture (string property, Texture value) { textures[property] = value; }
		public Texture GetTexture (string property) { return textures.TryGetValue(property, out Texture t) ? t : null; }
		public void SetTextureOffset (string property, Vector2 value) { offsets[property] = value; }
		public Vector2 GetTextureOffset (string property) { return offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureScale (string property, Vector2 value) { scales[property] = value; }
		public Vector2 GetTextureScale (string property) { return scales.TryGetValue(property, out Vector2 v) ? v : Vector2.one; }
		/// <summary>True for the common "_Color" and "_MainTex" and for any property that was set.</summary>
		public bool HasProperty (string property) {
			return property == "_Color" || property == "_MainTex" || colors.ContainsKey(property) || floats.ContainsKey(property)
				|| textures.ContainsKey(property);
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		protected Texture () { name = ""; }
	}

	/// <summary>A blank texture of a size: missing art is a blank placeholder.</summary>
	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Flare : Object {}

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public LightShadows shadows { get; set; }
		public float shadowBias { get; set; } = 0.05f;
		public Flare flare { get; set; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class QualitySettings
	{
		static string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;
		/// <summary>The project's quality levels; the host may set its own list.</summary>
		public static string[] names {
			get { return (string[])levelNames.Clone(); }
			set { levelNames = value; level = Mathf.Clamp(level, 0, Math.Max(0, levelNames.Length - 1)); }
		}
		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel (int index, bool applyExpensiveChanges) {
			level = Mathf.Clamp(index, 0, Math.Max(0, levelNames.Length - 1));
		}
	}

	/// <summary>3D text in the scene; the host prints the visible ones.</summary>
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1f;

		/// <summary>Shown: on an active object, its renderer (if any) enabled and seen by some camera in the last render pass.</summary>
		public bool IsShown {
			get {
				if (destroyed || !gameObject.Live) return false;
				Renderer r = gameObject.GetComponent<Renderer>();
				if (r != null) return r.isVisible;
				foreach (Camera cam in Camera.allCameras)
					if (cam.Sees(transform.position, 0f, gameObject.layer)) return true;
				return false;
			}
		}

		/// <summary>The camera that shows this text (highest depth) and the text's screen point there; null when not shown.</summary>
		public Camera ShownBy (out Vector3 screenPoint) {
			screenPoint = Vector3.zero;
			if (!IsShown) return null;
			Camera[] cams = Camera.allCameras;
			for (int i = cams.Length - 1; i >= 0; i--)
				if (cams[i].Sees(transform.position, 0.5f, gameObject.layer)) {
					screenPoint = cams[i].WorldToScreenPoint(transform.position);
					return cams[i];
				}
			return null;
		}

		/// <summary>Every TextMesh on an active object in the scene, in scene order (for the host's printout).</summary>
		public static List<TextMesh> All () {
			List<TextMesh> res = new List<TextMesh>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is TextMesh t && !t.destroyed) res.Add(t);
			return res;
		}
	}

	public class OcclusionArea : Component {}

	/// <summary>Editor drawing aids: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine (Vector3 from, Vector3 to) {}
		public static void DrawCube (Vector3 center, Vector3 size) {}
	}
}
