using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The radar: a camera looking down on the player, heading up, drawn in the HUD corner. It keeps
/// the minimap markers and moves each over its target every frame while running; Stop and Starter
/// pause and resume it.
/// </summary>
public class RadarCamera : MonoBehaviour {

	private static RadarCamera instance;
	public static RadarCamera Instance {
		get { return instance; }
	}

	// The camera that draws the radar; the one on this object when left empty.
	public Camera targetCam;

	private List<MinimapMarker> markers = new List<MinimapMarker>();
	private Transform player;
	private bool running = true;

	void Awake () {
		instance = this;
		if (!targetCam) {
			targetCam = GetComponent<Camera>();
		}
	}

	void Start () {
		GameObject p = GameObject.FindWithTag("Player");
		if (p) {
			player = p.transform;
		}
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// Draws the radar in rect, given in screen pixels from the top left and already fitted to
	/// the screen, so proportion (width and height factors against 1024x768) is not applied again.
	/// </summary>
	public void ResizeRadar (Rect rect, Vector2 proportion) {
		targetCam.pixelRect = RectUtility.RectToScreen(rect);
	}

	public void Add (MinimapMarker marker) {
		if (!markers.Contains(marker)) {
			markers.Add(marker);
		}
	}

	public void Remove (MinimapMarker marker) {
		markers.Remove(marker);
	}

	public void Starter () {
		running = true;
	}

	public void Stop () {
		running = false;
	}

	void LateUpdate () {
		if (!running) return;

		// Backwards, since a marker whose target is gone removes itself.
		for (int i = markers.Count - 1; i >= 0; i--) {
			if (i >= markers.Count) continue;
			if (markers[i]) {
				markers[i].SetPosition();
			} else {
				markers.RemoveAt(i);
			}
		}

		if (player) {
			Vector3 pos = player.position;
			transform.position = new Vector3(pos.x, transform.position.y, pos.z);
			transform.rotation = Quaternion.Euler(90f, player.eulerAngles.y, 0f);
		}
	}
}
