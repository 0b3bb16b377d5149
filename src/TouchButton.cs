/*
 * A plain serializable screen button. rect uses GUI coordinates with y from the top and is used
 * for drawing. area is the same box flipped to Unity's bottom-up screen y and is used for hit
 * tests against touches and the mouse. OnEnter and OnExit set pressed, then call the optional
 * callbacks.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchButton {
    public delegate void TouchEvent();
    public UnityEngine.Object data;
    public bool pressed = false;
    public Rect rect;

    protected Rect area;

    public Texture onNormal;
    public Texture onPressed;
    public Texture onActive;
    public Texture texture;
	public Touch touch;

    public TouchEvent onEnter;
    public TouchEvent onExit;
	
	#region Constructor
	public TouchButton(Rect area, Texture normal, Texture pressed) {
	    // Example with Screen.height 1080: (100, 50, 200, 80) gives an area y of 1080 - 50 - 80 =
	    // 950, covering 950 to 1030.
	    this.area = new Rect(area.x, Screen.height - area.y - area.height, area.width, area.height);
		this.onNormal = normal;
		this.onPressed = pressed;
		this.texture = this.onNormal;
	}


    public Rect Area {
        get { return area; }
    }
	#endregion
	
	#region Touch
	public void ReceivedTouch(Touch touch) {
		this.touch = touch;
	}
	#endregion

	public void CheckTouch(UnityEngine.Touch tch) {
		// Once pressed, only the same finger can release the button, by lifting, by a cancelled
		// touch or by sliding outside the area.
		if (pressed) {
			if (touch.fingerId == tch.fingerId) {
				if (tch.phase == TouchPhase.Ended || tch.phase == TouchPhase.Canceled) {
					OnExit();
				}
				else if (!area.Contains(tch.position)) {
					OnExit();
				}	
			}
		} else {
			if (tch.phase == TouchPhase.Began && area.Contains(tch.position)) {
				touch = tch;
				OnEnter();
			}
		}
	}
	
	/// <summary>
	/// Mouse down inside presses and mouse up inside releases with onExit; with the pointer
	/// outside, pressed clears without calling onExit.
	/// </summary>
	public void CheckClick() {
		if (Input.GetMouseButtonDown(0) && area.Contains(Input.mousePosition)) {
			OnEnter();
		} else if (area.Contains(Input.mousePosition)) {
			if (Input.GetMouseButtonUp(0)) {
				OnExit();
			}
		}
		else {
			pressed = false;
		}
	}
	
	public bool HaveClick() {
		return area.Contains(Input.mousePosition);
	}
	
	void OnEnter() {
		pressed = true;
		
		if (onEnter != null) {
			onEnter();
		}
	}
	
	void OnExit() {
		pressed = false;
		
		if (onExit != null) {
			onExit();
		}
	}

	public void Reset () {
		texture = onNormal;
	}
	
	public void SetArea(Rect area) {
		this.area = new Rect(area.x, Screen.height - area.y - area.height, area.width, area.height);
	}

	public void SetArea() {
		area = new Rect(rect.x, Screen.height - rect.y -rect.height, rect.width, rect.height);
	}

	public void SetRectAndArea(Rect rct) {
		rect = rct;
		SetArea();
	}

	public void UpdateArea() {
		area = RectUtility.RectToScreen(rect);
	}
	
	public void CheckAndDrawOnGUI() {
		// Only the first touch is checked, and the onActive overlay is drawn over texture while
		// the button is pressed.
		if (Input.touchCount > 0) CheckTouch(Input.GetTouch(0));
		
		GUI.DrawTexture(rect, texture);
		
		if (pressed) {
			GUI.DrawTexture(rect, onActive);
		}
	} 
	
	/// <summary>
	/// Fires onEnter and then onExit, once each.
	/// </summary>
	public void Test() {
		OnEnter();
		OnExit();
	}
}
