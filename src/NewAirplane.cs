/*
 * Unlock window for one airplane. Show moves the airplane's object under airplaneObj at its local
 * origin, puts it and all its children on airplaneObj's layer, fills the title and text, opens the
 * base window and starts an arrival animation that then switches to idle.
 */
using UnityEngine;
using System.Collections;

public class NewAirplane : NewContentWindow {

    public GameObject airplaneObj;

    GameObject displayingPlane;


    public void Show(WindowAction call, Airplane airplane) {

        // Removes the plane from the previous Show so only one stays under airplaneObj.
        Destroy(displayingPlane);

        msgTitle = Localization.GlobalStr("ING_AIRP_UNLK");
        msgText = airplane.pName;
        displayingPlane = airplane.gameObject;
        displayingPlane.layer = airplaneObj.layer;
        displayingPlane.transform.parent = airplaneObj.transform;
        displayingPlane.transform.localPosition = Vector3.zero;
        displayingPlane.transform.localRotation = Quaternion.identity;
        SetLayerRecursively(displayingPlane, airplaneObj.layer);
        base.Show(call);

        StartCoroutine("PlayAnimation");
    }

    public override void OnStart() {
        // airplaneObj stays hidden until PlayAnimation activates it.
        airplaneObj.SetActive(false);
        base.OnStart();
    }

    //Not used in the end.
    void ClearAirpObj() {
    }

    public IEnumerator PlayAnimation() {
        var anim = airplaneObj.animation;
        airplaneObj.SetActive(true);
        anim.Play("airplaneArrive");

        // Waits for the length of the arrival clip before switching to the idle clip.
        yield return new WaitForSeconds(anim["airplaneArrive"].length);

        anim.Play("airplaneIdle");
    }

    public void SetLayerRecursively(GameObject obj, int layer) {
        obj.layer = layer;

        foreach (Transform child in obj.transform) {
            SetLayerRecursively(child.gameObject, layer);
        }
        
    }
}
