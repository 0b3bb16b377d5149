/*
 * Turns a quad in the 3D scene into a screen-space button. Update projects the c00 and c11 corners
 * into a screen Rect each frame. CheckTouch is called from outside with each touch and tests that
 * Rect to set the pressed flag and raise onEnter or onExit. Renderer visibility callbacks keep
 * IsVisible current and raise their own delegates.
 */
using UnityEngine;

public class Button3D : MonoBehaviour
{
    public delegate void TouchEvent();

    /// <summary>
    /// Only c00 and c11 set the hit Rect; c01 and c10 are read only for the editor outline.
    /// </summary>
    public Transform c00, c01, c10, c11; // 4 four corners pointers
    public Texture pressedTex; // texture goes here
    // attributes
    public Texture normalTex;
    public GameObject model;
    public GameObject animModel;
    public bool hideOnOut;

    public TouchEvent onEnter;
    public TouchEvent onExit;
    public TouchEvent onBecameVisible;
    public TouchEvent onBecameInvisible;

    /// <summary>
    /// Copy of the touch that began the press; only its fingerId is read later, so a second finger
    /// cannot release the button.
    /// </summary>
    Touch touch;
    bool pressed;
    Rect rect;
    float timetaken;
    bool isVisible;

    public bool IsVisible
    {
        get { return isVisible; }
    }
    //-----------------------------------------------------
    void Start()
    {
        isVisible = false;
    }

    //-----------------------------------------------------
    void Update()
    {
        UpdateRect();
    }

    //-----------------------------------------------------
    public void UpdateRect()
    {
        rect = new Rect();

        // gets boundaries 
        Vector3 c00B = Camera.main.WorldToScreenPoint(c00.position);
        Vector3 c11B = Camera.main.WorldToScreenPoint(c11.position);

        // Screen space has its origin at the bottom left, so c00 is read as the top-left and c11
        // as the bottom-right corner. For example, c00 at (100, 400) and c11 at (300, 250) give x
        // 100, y 250, width 200 and height 150.
        rect.x = c00B.x;
        rect.y = c11B.y;
        rect.width = c11B.x - c00B.x;
        rect.height = c00B.y - c11B.y;


        // hides art
        if (hideOnOut)
        {
            // The model is hidden once the right edge has passed the left side of the screen or
            // the bottom edge is above the top. With a width of 200 it hides as soon as x drops
            // below -200.
            if ((rect.x < -rect.width) || (rect.y > Screen.height))
            {
                model.SetActive(false);
            }
            else
            {
                model.SetActive(true);
            }
        }
    }

    //-----------------------------------------------------
    void CheckMouse()
    {
        // if it's behind camera
        if (transform.position.z > 0)
            return;

        // A negative width means the projected corners are swapped left to right, and then no hit
        // is tested.
        if (rect.width < 0)
            return;

        if (!rect.Contains(Input.mousePosition))
            return;

        // mouse is inside
        OnEnter();
    }

    //-----------------------------------------------------
    public void CheckTouch(Touch tch)
    {
        // if it's behind camera
        if (transform.position.z > 0)
            return;

        if (rect.width < 0)
            return;

        // first we check state pressed

        if (pressed)
        {
            // While pressed, only the finger that started the press is followed; it releases when
            // lifted or when it leaves the Rect.
            if (touch.fingerId == tch.fingerId)
            {
                if (tch.phase == TouchPhase.Ended)
                {
                    OnExit();
                } else
                    if (!rect.Contains(tch.position))
                    {
                        OnExit();
                    }
            }
        }
        else
        {
            // A press starts only from a touch that begins inside the Rect, so a finger sliding in
            // from outside does nothing.
            if ((tch.phase == TouchPhase.Began) && (rect.Contains(tch.position)))
            {
                touch = tch;
                OnEnter();
            }
        }
    }

    //-----------------------------------------------------
    void OnBecameVisible()
    {
        isVisible = true;

        if (onBecameVisible != null)
        {
            onBecameVisible();
        }
    }

    //-----------------------------------------------------
    void OnBecameInvisible()
    {
        isVisible = false;

        if (onBecameInvisible != null)
        {
            onBecameInvisible();
        }
    }
    //-----------------------------------------------------
    void OnEnter()
    {
        pressed = true;

        if (pressedTex != null)
        {
        }

        // call events
        if (onEnter != null)
        {
            onEnter();
        }
    }

    //-----------------------------------------------------
    void OnExit()
    {
        pressed = false;

        if (onExit != null)
        {
            onExit();
        }
    }
    
    //-----------------------------------------------------
    void OnDrawGizmos()
    {
        Gizmos.DrawLine(c00.position, c01.position);
        Gizmos.DrawLine(c00.position, c10.position);
        Gizmos.DrawLine(c11.position, c01.position);
        Gizmos.DrawLine(c11.position, c10.position);
    }
}
