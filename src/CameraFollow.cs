/*
 * Keeps this object on the object tagged Player and eases its rotation toward the target's. Once
 * that target is gone, it loads the GameOver scene.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Camera-Control/Camera Follow")]
public class CameraFollow : MonoBehaviour
{
    public Vector3 offset;
    public Vector3 offsetlook;
    private GameObject target;
    public int damp = 2;
    private bool stop = false;

    private void Start() {
        target = GameObject.FindWithTag ("Player");
    }
    private void Update()
    {
        if(stop) return;
        // Covers both the case where no Player was found at Start and a destroyed target, which
        // Unity compares equal to null. stop makes sure the scene change starts only once.
        if(target == null)
        {
            stop = true;
            StartCoroutine (Die ());
            return;
        }
        transform.position = target.transform.position;
        transform.rotation = Quaternion.Slerp(transform.rotation, target.transform.rotation, Time.deltaTime * damp);
    }

    IEnumerator Die()
    {
        Debug.LogError("Chamando troca para gameover em Die() de CameraFollow. Investigar");
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("GameOver");
    }
}
