/*
 * A trigger volume that passes 100 to the scene's SwitchCamera.VisibilityChange when the object
 * tagged Player enters, and 150000 when it leaves.
 */
using UnityEngine;

public class CloudsVisibilityController : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;

        Debug.Log("Clouds");
        // The SwitchCamera is looked up again on every entry and exit rather than kept as a
        // reference.
        SwitchCamera sc = FindObjectOfType(typeof(SwitchCamera)) as SwitchCamera;
        sc.VisibilityChange(100.0f);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag != "Player")
            return;

        Debug.Log("Normal");
        SwitchCamera sc = FindObjectOfType(typeof(SwitchCamera)) as SwitchCamera;
        sc.VisibilityChange(150000.0f);

    }
}
