// Stand-in for the Unity engine: Camera, with real perspective/orthographic projection math (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		/// <summary>The old name of fieldOfView.</summary>
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool useOcclusionCulling { get; set; } = true;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		Rect viewport = new Rect(0f, 0f, 1f, 1f);
		float fixedAspect = -1f;

		/// <summary>The first enabled camera tagged "MainCamera" in the scene.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.SceneObjects()) {
					if (!go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>Every enabled camera on an active object, lowest depth first (the drawing order).</summary>
		public static Camera[] allCameras {
			get {
				List<Camera> res = new List<Camera>();
				foreach (GameObject go in Engine.SceneObjects()) {
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components)
						if (c is Camera cam && !cam.destroyed && cam.enabled) res.Add(cam);
				}
				// Stable sort: equal depths keep scene order.
				List<Camera> sorted = new List<Camera>(res);
				sorted.Sort((a, b) => a.depth != b.depth ? a.depth.CompareTo(b.depth) : res.IndexOf(a).CompareTo(res.IndexOf(b)));
				return sorted.ToArray();
			}
		}

		/// <summary>Normalized viewport rectangle (0..1, origin bottom left).</summary>
		public Rect rect {
			get { return viewport; }
			set { viewport = value; }
		}
		/// <summary>Viewport rectangle in pixels (origin bottom left), clipped to the screen.</summary>
		public Rect pixelRect {
			get {
				float w = Screen.width, h = Screen.height;
				float x0 = Mathf.Clamp01(viewport.x), y0 = Mathf.Clamp01(viewport.y);
				float x1 = Mathf.Clamp01(viewport.x + viewport.width), y1 = Mathf.Clamp01(viewport.y + viewport.height);
				return new Rect(x0 * w, y0 * h, Mathf.Max(0f, x1 - x0) * w, Mathf.Max(0f, y1 - y0) * h);
			}
			set {
				float w = Screen.width, h = Screen.height;
				viewport = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		/// <summary>Width over height of the viewport, unless a script set it.</summary>
		public float aspect {
			get {
				if (fixedAspect > 0f) return fixedAspect;
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set { fixedAspect = value; }
		}

		/// <summary>Nothing is drawn.</summary>
		public void Render () {}

		// ---- projection ----

		/// <summary>Camera space: x right, y up, z forward (the distance in front of the camera).</summary>
		Vector3 ToCamera (Vector3 world) {
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}
		Vector3 FromCamera (Vector3 local) {
			return transform.position + transform.rotation * local;
		}
		float TanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint (Vector3 position) {
			Vector3 p = ToCamera(position);
			float halfH, halfW;
			if (orthographic) {
				halfH = orthographicSize;
			} else {
				float z = Mathf.Abs(p.z) < 1e-6f ? (p.z < 0f ? -1e-6f : 1e-6f) : p.z;
				halfH = z * TanHalfFov;
			}
			halfW = halfH * aspect;
			return new Vector3(0.5f + 0.5f * p.x / halfW, 0.5f + 0.5f * p.y / halfH, p.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 position) {
			float halfH = orthographic ? orthographicSize : position.z * TanHalfFov;
			float halfW = halfH * aspect;
			return FromCamera(new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z));
		}
		public Vector3 ViewportToScreenPoint (Vector3 position) {
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint (Vector3 position) {
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay (Vector3 position) {
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, dir);
		}
		public Ray ScreenPointToRay (Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		/// <summary>True when a sphere is at least partly inside the view frustum and the layer is drawn.</summary>
		internal bool Sees (Vector3 center, float radius, int layer) {
			if ((cullingMask & (1 << layer)) == 0) return false;
			Vector3 p = ToCamera(center);
			if (p.z + radius < nearClipPlane || p.z - radius > farClipPlane) return false;
			float halfH, halfW;
			if (orthographic) {
				halfH = orthographicSize;
				halfW = halfH * aspect;
				return Mathf.Abs(p.x) <= halfW + radius && Mathf.Abs(p.y) <= halfH + radius;
			}
			float tv = TanHalfFov, th = tv * aspect;
			// Distance from the point to each side plane, measured along the plane normal.
			return Mathf.Abs(p.x) - p.z * th <= radius * Mathf.Sqrt(1f + th * th)
				&& Mathf.Abs(p.y) - p.z * tv <= radius * Mathf.Sqrt(1f + tv * tv);
		}
	}
}
