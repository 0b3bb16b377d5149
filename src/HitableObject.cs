/*
 * Spawns the hit particle prefab and emits once; the raycast form aligns its up axis with the
 * surface normal.
 */
using UnityEngine;

public class HitableObject : MonoBehaviour {

    public HitNames hitName;
    public Transform hitParticle;

    public void Hit(RaycastHit hit)
    {
        Transform part = Instantiate(hitParticle, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)) as Transform;

        part.GetComponent<ParticleEmitter>().Emit();
    }

    public void Hit(Vector3 pos)
    {
        Transform part = Instantiate(hitParticle, pos, Quaternion.identity) as Transform;

        part.GetComponent<ParticleEmitter>().Emit();
    }
}
