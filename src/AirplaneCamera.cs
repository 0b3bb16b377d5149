/*
 * Wraps one Unity camera for a plane view. It blends the field of view, and optionally the local
 * position, between a resting and a boosted setting, and it switches the camera on and off with
 * optional enter and exit callbacks.
 */
using UnityEngine;

public class AirplaneCamera
{
    public Camera cam;
    public Transform camTransf;
    public bool showLockTarget;

    bool adjustPosition;
    Vector3 startPosition, endPosition;

    public float startFov, boostFov;

    public delegate void CameraAction();
    public CameraAction onEnter;
    public CameraAction onExit;

    public AirplaneCamera(Camera camera, bool showLock, 
        float startFOV, float boostFOV, 
        CameraAction onEnt, CameraAction onExt,
        Vector3 adjust)
    {
        this.cam = camera;
        this.showLockTarget = showLock;
        this.startFov = startFOV;
        this.boostFov = boostFOV;
        this.onEnter = onEnt;
        this.onExit = onExt;
        this.camTransf = cam.transform;

        // A zero adjust turns off position blending, so ResetFov and SetFov then change only the
        // field of view.
        if(adjust != Vector3.zero)
        {
            this.startPosition = this.camTransf.localPosition;
            this.endPosition = this.startPosition + adjust;
            this.adjustPosition = true;
        }

        cam.fov = this.startFov;
    }

    public void ResetFov()
    {
        cam.fov = startFov;
        if(adjustPosition)
        {
            camTransf.localPosition = startPosition;
        }
    }

    /// <summary>
    /// time is the blend factor, and Lerp clamps it to 0..1. With startFov 60 and boostFov 80, time
    /// 0.5 gives 70, and the position sits halfway between startPosition and endPosition.
    /// </summary>
    public void SetFov(float time)
    {
        cam.fov = Mathf.Lerp(startFov, boostFov, time);
        if(adjustPosition)
        {
            camTransf.localPosition = Vector3.Lerp(startPosition, endPosition, time);
        }
    }

    public void OnEnter()
    {
        cam.enabled = true;
        if(onEnter != null) onEnter();
    }

    public void OnExit()
    {
        cam.enabled = false;
        if(onExit != null) onExit();
    }
}
