// Stand-in for the UIToolkit plug-in: UI, the component that holds the orthographic camera the toolkits are drawn with.
using UnityEngine;

public class UI : MonoBehaviour
{
	Camera cam;

	/// <summary>A camera below this object (the scene may give one); without one, a child "UICamera" is
	/// made that looks at UI space one pixel a unit, drawn over the scene's cameras.</summary>
	public Camera uiCamera {
		get {
			if (cam == null) cam = GetComponentInChildren<Camera>();
			if (cam == null) {
				GameObject go = new GameObject("UICamera");
				go.transform.parent = transform;
				go.transform.localPosition = new Vector3(Screen.width / 2f, -Screen.height / 2f, -10f);
				cam = go.AddComponent<Camera>();
				cam.orthographic = true;
				cam.orthographicSize = Screen.height / 2f;
				cam.clearFlags = CameraClearFlags.Depth;
				cam.depth = 10f;
				int layer = LayerMask.NameToLayer("UI Layer");
				if (layer >= 0) { go.layer = layer; cam.cullingMask = 1 << layer; }
			}
			return cam;
		}
	}

	void Awake () {
		cam = uiCamera;
	}
}
