/*
 * Builds an on-screen joystick at Start from a background sprite and a knob sprite half its size,
 * both placed from proportional rects. It tracks one finger at a time by fingerId. A touch that
 * begins inside touchArea moves the background under the finger. OnGUI draws the touch area, plus
 * a box with each touch's fingerId.
 */
using UnityEngine;

public class TouchJoystick : MonoBehaviour {
	public Rect joyProp;
    private Rect joyPos;
    private Rect bgPos;

	public Rect touchAreaProp;
	private Rect touchArea;
	
	private UISprite joystick;
	private UISprite background;

	int fingerID = -1;

    float adjustment;

    void Start() {
		touchArea = RectUtility.PropToRect(touchAreaProp);
		
		joyPos = bgPos = RectUtility.PropToRectHSqr(joyProp);
		// The knob's side is half the background's height, so a 200 px background gives a 100 px
		// knob.
		joyPos.width = joyPos.height = joyPos.height * 0.5f;
		
		adjustment = bgPos.height * 0.5f;
		
		UIToolkit uiToolkit = UIManager.Instance.uiGameplay;
		
		joystick = uiToolkit.addSprite("CIRCULO_MOVEL.png", (int)joyPos.x, (int)joyPos.y);
		joystick.setSize(joyPos.width, joyPos.height);
		
		background = uiToolkit.addSprite("compass.png", (int)joyPos.x, (int)joyPos.y);
		background.centerize();
		background.setSize(bgPos.width, bgPos.height);
		
        joystick.parentUIObject = background;
		joystick.centerize();
		joystick.positionCenter();
    }
    
    void Update() {
		if (Input.touchCount > 0) {
			Touch[] touches = Input.touches;
			
			for (int i = 0; i < touches.Length; i++) {
				switch (touches[i].phase) {
					case TouchPhase.Began:
						TouchBegan(touches[i]);
						break;
					
					case TouchPhase.Moved:
						TouchMoved(touches[i]);
						break;
					
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						TouchEnded(touches[i]);
						break;
				}
			}
		}
    }

	void TouchBegan (Touch touch) {
		// The first touch to begin claims the joystick even outside touchArea; only the background
		// move depends on the area.
		if (fingerID != -1) return;
		fingerID = touch.fingerId;

		Vector2 pos = touch.position;
		
		pos.y = Screen.height - pos.y;

		if (touchArea.Contains(pos)) {
			// adjustment is half the background height, so with a 200 px background a touch at
			// (400, 300) passes 200 and then 300, with y first.
			background.pixelsFromTopLeft((int)(pos.y - adjustment), (int)(pos.x - adjustment));
		}
	}

	void TouchMoved (Touch touch) {
		if (touch.fingerId == fingerID) {
		}
	}

	/// <summary>
	/// Only the claiming finger releases the joystick, by lifting or by a cancelled touch, and the
	/// knob snaps back to centre.
	/// </summary>
	void TouchEnded (Touch touch) {
		if (touch.fingerId == fingerID) {
			fingerID = -1;
			joystick.positionCenter();
		}
	}
    
    void OnGUI() {
		GUI.Box(touchArea, string.Empty);

		if (Input.touchCount > 0) {
			Touch[] touches = Input.touches;

			for (int i = 0; i < touches.Length; i++) {
				Vector2 pos = touches[i].position;
				pos.y = Screen.height - pos.y;

				GUI.Box(new Rect(pos.x, pos.y, 20, 20), string.Empty + touches[i].fingerId);
			}
		}
	}
}
