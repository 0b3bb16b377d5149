/*
 * Holds a local rect and an overridable Render hook.
 */
using UnityEngine;

public class TouchChild {
    public Rect localRect;

    public virtual void Render() {
    }

    public void SetPosition(Rect rect) {
    }
}
