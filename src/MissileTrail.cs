using UnityEngine;

/// <summary>
/// Class that handles the trail inside the pool.
/// You can switch this class and the parenting place by adding the specifics methods.
/// </summary>

public class MissileTrail {

    public ParticleSystem particle;
    public Transform transf;
    public uint id;

    public MissileTrail() {
    }

    public MissileTrail(uint id, GameObject go, Transform parent) {
        this.id = id;
        particle = go.GetComponent<ParticleSystem>();
        if (particle != null) particle.Stop();
        transf = go.transform;
        transf.parent = parent;
    }

    /// <summary>
    /// Throws when the object has no ParticleSystem, unlike Stop and Play, which check for null.
    /// </summary>
    public bool IsActive { get { return particle.isPlaying; } }

    public void SetParent(Transform parent, Vector3 adjust) {
        transf.parent = parent;
        // Adjust is an offset in the new parent's space.
        transf.localPosition = adjust;
        transf.localRotation = Quaternion.identity;
    }

    public virtual void Stop() {
        if (particle != null) particle.Stop();
    }

    public virtual void Play() {
        if (particle != null) particle.Play();
    }
}
