using UnityEngine;
using System.Collections.Generic;

// to place in scripts folder - needs Camera

[AddComponentMenu("Camera-Control/Cockpit Camera")]
public class CockpitCamera : MonoBehaviour
{

    public float rotationX = 0.0f;
    public float rotationY = 0.0f;

    public float sensitivityX = 2.0f;
    public float sensitivityY = 2.0f;

    public float defaultSensX = 2.0f;
    public float defaultSensY = 2.0f;

    public float aimSensitivityX = 0.3f;
    public float aimSensitivityY = 0.3f;

    public float minimumY = -60.0f;
    public float maximumY = 60.0f;

    public float timeCentralize = 0f;

    public float aimFarthestPoint = 100.0f;
    public float aimNearestPoint = 15.0f;

    public Quaternion xQuaternion;
    Quaternion yQuaternion;

    Quaternion originalRotation;

    float cameraShakeCounter = 0f;

    Vector3 cameraOrigLocalPos;

    List<float> rotArrayX = new List<float>();
    public int frameCounterX = 20;

    List<float> rotArrayY = new List<float>();
    public int frameCounterY = 20;
    void Start()
    {
        cameraOrigLocalPos = transform.localPosition;
        // Locking the cursor keeps mouse movement inside the game window.
        Screen.lockCursor = true;

        // Freezing rotation stops physics from turning the camera and fighting the mouse look.
        if (rigidbody)
            rigidbody.freezeRotation = true;

        originalRotation = transform.localRotation;                                 //coleta rotação local da camera para calculo
    }

    void Update()
    {
        if (camera.enabled)
        {
            RaycastHit hit;
            Vector3 forward = transform.TransformDirection(Vector3.forward);        //raycast de mira
            if (Input.GetButton("CenterCamera"))
            {
                // Only the accumulated angles are reset. The averages below still hold older
                // frames, so the view eases back to centre over several frames.
                rotationX = 0;
                rotationY = 0;
            }
            // Sensitivity drops to the aim values only while a Player-tagged collider lies between
            // aimNearestPoint and aimFarthestPoint (15 and 100 by default). Otherwise it stays at
            // the defaults.
            if (Physics.Raycast(transform.position, forward, out hit, aimFarthestPoint))            //raycast retorna null?
            {
                if (hit.collider.gameObject.tag == "Player" && hit.distance >= aimNearestPoint)
                {                                                                   //alvo no raycast e max distance 100
                    sensitivityX = aimSensitivityX;                                 //reduzir sensibilidade X
                    sensitivityY = aimSensitivityY;                                 //reduzir sensibilidade Y
                }
                else
                {
                    sensitivityX = defaultSensX;
                    sensitivityY = defaultSensY;
                }
            }
            else
            {
                sensitivityX = defaultSensX;
                sensitivityY = defaultSensY;
            }

            float avgRotX = 0f; // média de frames de rotação em X
            rotationX += Input.GetAxis("Mouse X") * sensitivityX;                   //calcula rotação em X
            rotArrayX.Add(rotationX);									            //adiciona valor na lista de rotação em X
            // A value is removed once Count reaches frameCounterX after adding, so the list holds
            // at most frameCounterX - 1 samples, for example 19 for 20. The average of accumulated
            // angles makes the view lag behind the mouse. Count is at least 1 here, so the
            // division never divides by zero.
            if (rotArrayX.Count >= frameCounterX)                                   //verifica se a lista de rotação em X ta cheia
            {
                rotArrayX.RemoveAt(0);									            //se sim, remove
            }
            for (int j = 0; j < rotArrayX.Count; j++)                               //faz a média dos últimos frames de rotação
            {
                avgRotX += rotArrayX[j];
            }
            avgRotX /= rotArrayX.Count;                                             //tira a média

            float avgRotY = 0f;                                                     //faz o mesmo para rotação em Y
            rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY);
            rotArrayY.Add(rotationY);
            if (rotArrayY.Count >= frameCounterY)
            {
                rotArrayY.RemoveAt(0);
            }
            for (int i = 0; i < rotArrayY.Count; i++)
            {
                avgRotY += rotArrayY[i];
            }
            avgRotY /= rotArrayY.Count;

            // An average beyond ±360 is shifted by one turn and then clamped. For example, -400
            // becomes -40, which stays inside -60..60.
            if (avgRotY >= -360f && avgRotY <= 360f)                              //restringe a rotação em Y para não volta
            {
                avgRotY = Mathf.Clamp(avgRotY, minimumY, maximumY);
            }
            else if (avgRotY < -360f)
            {
                avgRotY = Mathf.Clamp(avgRotY + 360f, minimumY, maximumY);
            }
            else
            {
                avgRotY = Mathf.Clamp(avgRotY - 360f, minimumY, maximumY);
            }

            // Yaw is applied before pitch, so pitch turns about the already yawed axis. Pitching
            // about Vector3.left makes positive Mouse Y look up.
            xQuaternion = Quaternion.AngleAxis(avgRotX, Vector3.up);                //calcula quaternion em X e Y partindo das
            yQuaternion = Quaternion.AngleAxis(avgRotY, Vector3.left);               //médias de frames

            transform.localRotation = originalRotation * xQuaternion * yQuaternion;   //rotaciona a camera normalmente

            // -- Camera Shake -- 
            if (cameraShakeCounter > 0)
            {
                // Offsets add onto the current position every frame, so the camera drifts. They
                // are 0.015 while more than 0.5 s is left and 0.01 after that.
                float interval = cameraShakeCounter > 0.5f ? 0.015f : 0.01f;
                float xShake = UnityEngine.Random.Range(-interval, interval);
                float yShake = UnityEngine.Random.Range(-interval, interval);
                float zShake = UnityEngine.Random.Range(-interval, interval);
                transform.localPosition += new Vector3(xShake, yShake, zShake);
                cameraShakeCounter -= Time.deltaTime;
            }
            else
            {
                // The position snaps back to where Start found it once the shake time runs out.
                transform.localPosition = cameraOrigLocalPos;
            }
        }
    }

    void OnGUI()
    {
    }


    public void CameraShake(float seconds)
    {
        // Replaces any remaining shake time rather than adding to it.
        cameraShakeCounter = seconds;
    }
}
