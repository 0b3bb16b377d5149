/*
 * Shakes a camera transform with random local offsets that fade linearly to zero over the given
 * time, then restores its start position. Each call starts its own coroutine that steps every 0.02
 * s. For example, intensity 1 over one second allows offsets of ±0.5 halfway through.
 */
using UnityEngine;
using System.Collections;

public class ShakeInfo {
	public Camera cam;
	public float time;
	public float itensity;
	public Transform camTransf; 
	
}

public class ShakeEffect : MonoBehaviour {

	private float cameraShakeCounter;	
	private bool shaking;
	
	public void CameraShake(AirplaneCamera c, float seconds, float itensity) {
		ShakeInfo shake = new ShakeInfo();
		shake.cam = c.cam;
		shake.time = seconds;
		shake.itensity = itensity;
		shake.camTransf = c.camTransf;
		StartCoroutine("StartShaking", shake);
	}
	
	public void CameraShake(Camera c, float seconds, float itensity) {
		ShakeInfo shake = new ShakeInfo();
		shake.cam = c;
		shake.time = seconds;
		shake.itensity = itensity;
		
		shake.camTransf = c.transform;
		StartCoroutine("StartShaking", shake);
	}
		
	public IEnumerator StartShaking(ShakeInfo shake) {
		float interval = 0.02f;
        float remaining = shake.time;
		float intensity = shake.itensity;
		Transform camTransf = shake.camTransf;
		// The start position is captured once; each offset is undone after its wait, so offsets
		// never accumulate.
		Vector3 cameraOrigLocalPos = camTransf.localPosition;
        while(remaining > 0) {
			intensity = shake.itensity*(remaining/shake.time);
        	float randNrX = Random.Range(-intensity, intensity);
			float randNrY = Random.Range(-intensity, intensity);
			float randNrZ = Random.Range(-intensity, intensity);
			camTransf.localPosition += new Vector3(randNrX, randNrY, randNrZ);
			yield return new WaitForSeconds(interval);
			remaining -= interval;
			camTransf.localPosition = cameraOrigLocalPos;
		}	
		// Restores the position even when the loop never ran, as with zero time.
		camTransf.localPosition = cameraOrigLocalPos;
	}
}
