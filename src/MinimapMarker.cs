/*
 * Marker that detaches from its parent at Start and registers with RadarCamera. Each SetPosition
 * call puts it above the former parent at height 7000 and copies only the parent's yaw; when
 * either transform has been destroyed, it unregisters instead.
 */
using UnityEngine;

public class MinimapMarker : MonoBehaviour {

    Transform target;
    Transform transf;
    bool visible;

	// Use this for initialization
	void Start () {
        target = transform.parent;
        transf = transform;

        //Reparent so it isnt child of a rotation body.
        transf.parent = null;
        RadarCamera.Instance.Add(this);
	}

    void Stop() {
        RadarCamera.Instance.Remove(this);
    }
	
    public void SetPosition() {
        // Destroyed Unity objects compare as false, so a destroyed parent ends tracking.
        if (!target || !transf) {
            Stop();
            return;
        }

        Vector3 targetPos = target.position;
        transf.localPosition = Vector3.zero;
        transf.position = new Vector3(targetPos.x, 7000, targetPos.z);
        transf.rotation = Quaternion.Euler(Vector3.up * target.rotation.eulerAngles.y);

    }

    void OnBecameVisible() {
        visible = true;
        Debug.Log("Became Visible");
    }

    void OnBecameInvisible() {
        visible = false;
        Debug.Log("Became Invisible");
    }
}
