/*
 * Pause menu that takes three actions in Show and runs one when its button or Escape is used. Back
 * and Quit hide both the canvas and the event system. Options hides only the canvas and leaves the
 * event system active. A handler does nothing if its action was never set, and the menu then stays
 * open.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour
{
    public GameObject canvasMenu;
    public GameObject evtSystem;

    private System.Action backEvt;
    private System.Action optnEvt;
    private System.Action quitEvt;

    void Start ()
    {
        enabled = false;
        canvasMenu.SetActive(false);
        evtSystem.SetActive(false);
    }

    void Update ()
    {
        // Update only runs while the component is enabled, so Escape works only between Show and a
        // handler that disables it.
        if (Input.GetKeyDown(KeyCode.Escape)){
            Back();
        }
    }

    public void Show (System.Action backAct, System.Action optAct, System.Action quitAct)
    {
        backEvt = backAct;
        optnEvt = optAct;
        quitEvt = quitAct;
        enabled = true;
        canvasMenu.SetActive(true);
        evtSystem.SetActive(true);
    }

    public void Back ()
    {
        if (backEvt != null) {
            enabled = false;
            canvasMenu.SetActive(false);
            evtSystem.SetActive(false);
            backEvt();
        }
    }

    public void Options ()
    {
        if (optnEvt != null) {
            enabled = false;
            canvasMenu.SetActive(false);
            optnEvt();
        }
    }

    public void Quit ()
    {
        if (quitEvt != null) {
            enabled = false;
            canvasMenu.SetActive(false);
            evtSystem.SetActive(false);
            quitEvt();
        }
    }
}
