using UnityEngine;

/// <summary>
/// On-screen stick for the touch pad control, its base at the centre of the region. A finger that
/// comes down inside the region takes the stick; its offset from the base gives the deflection in
/// VJRnormals, each axis -1..1 (x right, y up), reaching full at radius percent of the screen
/// height. Lifting the finger, OnPause or disabling the component centres it again.
/// </summary>
public class VirtualJoystickRegion : MonoBehaviour {

	public static Vector2 VJRnormals;

	// Percent rect of the screen where a touch takes the stick.
	public Rect region = new Rect(0, 40, 40, 60);
	// Stick throw in percent of the screen height.
	public float radius = 10f;

	// Drawn while the stick is in use: the base and the thumb at the deflection. Boxes stand in
	// for a missing texture.
	public Texture baseTex;
	public Texture thumbTex;

	private Rect regionRct;
	private float length;
	private bool paused;

	private int fingerID = -1;
	private Vector2 origin;
	private Vector2 current;

	void Start () {
		CalcLength();
	}

	/// <summary>
	/// Takes the region, the stick base and the stick throw in pixels from the current screen size.
	/// </summary>
	public void CalcLength () {
		regionRct = RectUtility.PropToRect(region);
		length = Mathf.Max(1f, radius * Screen.height * 0.01f);
		// The base in touch coordinates, y up from the bottom.
		origin = new Vector2(regionRct.center.x, Screen.height - regionRct.center.y);
	}

	void Update () {
		if (paused) return;

		bool held = false;
		Touch[] touches = Input.touches;
		for (int i = 0; i < touches.Length; i++) {
			Touch touch = touches[i];
			if (fingerID == -1 && touch.phase == TouchPhase.Began) {
				// The region is measured from the top, touches from the bottom.
				Vector2 guiPos = new Vector2(touch.position.x, Screen.height - touch.position.y);
				if (regionRct.Contains(guiPos)) {
					fingerID = touch.fingerId;
				}
			}
			if (touch.fingerId != fingerID) continue;

			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				break;
			}
			held = true;
			current = touch.position;
		}

		if (!held) {
			Release();
			return;
		}
		Vector2 offset = current - origin;
		if (offset.magnitude > length) offset = offset.normalized * length;
		VJRnormals = offset / length;
	}

	private void Release () {
		fingerID = -1;
		VJRnormals = Vector2.zero;
	}

	/// <summary>
	/// Lets go of the stick and ignores touches until OnUnpause.
	/// </summary>
	public void OnPause () {
		paused = true;
		Release();
	}

	public void OnUnpause () {
		paused = false;
		CalcLength();
	}

	void OnDisable () {
		Release();
	}

	void OnGUI () {
		if (paused) return;

		Rect baseRct = new Rect(origin.x - length, Screen.height - origin.y - length, 2f * length, 2f * length);
		Vector2 thumb = origin + VJRnormals * length;
		float half = 0.5f * length;
		Rect thumbRct = new Rect(thumb.x - half, Screen.height - thumb.y - half, length, length);

		if (baseTex) GUI.DrawTexture(baseRct, baseTex); else GUI.Box(baseRct, string.Empty);
		if (thumbTex) GUI.DrawTexture(thumbRct, thumbTex); else GUI.Box(thumbRct, string.Empty);
	}
}
