/*
 * Invokes onHide when this renderer stops being visible to every camera, only in play mode.
 */
using UnityEngine;

public class HideWhenInvisible : MonoBehaviour {
	
	public delegate void HideEvent ();

	public HideEvent onHide;

	void OnBecameInvisible () {
		if (onHide != null && Application.isPlaying) {
			onHide();
		}
	}
}
