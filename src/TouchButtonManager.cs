/*
 * A singleton component that each frame hands the first touch to every registered TouchButton. In
 * OnGUI it draws each button's texture at its rect, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchButtonManager : MonoBehaviour {
    #region Singleton stuff
    static TouchButtonManager instance = null;

    /// <summary>
    /// Lazily creates a host GameObject when none exists.
    /// </summary>
    public static TouchButtonManager Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject("_TouchButtonManager"); 
                instance = go.AddComponent<TouchButtonManager>();
            }

            return instance;
        }
    }
    #endregion

    /// <summary>
    /// A button added twice is checked and drawn twice; RemoveButton drops one occurrence.
    /// </summary>
    List<TouchButton> buttons = new List<TouchButton>();

    void Setup() {
        buttons = new List<TouchButton>();
    }

    public void AddButton(TouchButton tchb) {
        buttons.Add(tchb);
    }

    public void RemoveButton(TouchButton tchb) {
        buttons.Remove(tchb);
    }

    #region Unity Calls

    // Update is called once per frame
    void Update() {
        if (Input.touchCount > 0) {
            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].CheckTouch(Input.GetTouch(0));
            } 
        }
    }

    void OnGUI() {
        // Later entries are drawn over earlier ones.
        for (int i = 0; i < buttons.Count; i++) {
            GUI.DrawTexture(buttons[i].rect, buttons[i].texture);
        } 
    }
    #endregion
}
