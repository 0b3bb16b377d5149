/*
 * Trail variant built on a TrailRenderer instead of a particle system. Construction parents it
 * under the pool with the renderer off, and Stop and Play switch both the object and the renderer.
 */
using UnityEngine;

public class MissileTrailNoParticle : MissileTrail {

    public TrailRenderer renderer;
    public GameObject go;

    public MissileTrailNoParticle(uint id, GameObject go, Transform parent) {
        this.id = id;
        this.go = go;
        renderer = go.GetComponent<TrailRenderer>();
        transf = go.transform;
        transf.parent = parent;
        renderer.enabled = false;
    }

    public override void Stop() {
        go.SetActive(false);
        renderer.enabled = false;
    }
    public override void Play() {
        go.SetActive(true);
        renderer.enabled = true;
        Debug.Log("MissileTrailNoParticle play");
    }
}
