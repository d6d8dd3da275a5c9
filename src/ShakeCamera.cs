/*
 * Shake() snapshots the current rotation and arms a short shake. LateUpdate then jitters the
 * rotation around that snapshot while the intensity decays, and finally schedules a reset of the
 * local pose.
 */
using UnityEngine;
using System;

public class ShakeCamera : MonoBehaviour
{

    public float shake_intensity = 1.0f;
    Vector3 originPosition;
    Quaternion originRotation;
    public float shake_decay;
    public bool isDriverViewCam = false;
    public bool isShaked = true;

    void LateUpdate()
    {
        if (!isShaked)
        {
            if (shake_intensity > 0 && !isDriverViewCam)
            {
                // Each component moves by at most intensity times 0.2, which is 0.022 on the first
                // frame; with 0.02 decay per frame the jitter lasts about six frames. In driver
                // view neither branch runs, so the shake stays pending.
                transform.rotation = new Quaternion(
                originRotation.x + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.y + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.z + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.w + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f);
                shake_intensity -= shake_decay;
            }
            else if (shake_intensity <= 0 && !isShaked)
            {
                isShaked = true;
                // Half a second after the shake ends, local position and angles are set to zero,
                // not to the stored originRotation.
                Invoke("ResetCameraPosRot", 0.5f);
            }
        }
    }

    void ResetCameraPosRot()
    {
        GetComponent<Camera>().transform.localPosition = Vector3.zero;
        GetComponent<Camera>().transform.localEulerAngles = Vector3.zero;
    }

    public void Shake()
    {
        originPosition = transform.position;
        originRotation = transform.rotation;
        shake_intensity = .11f;
        shake_decay = .02f;
        isShaked = false;
    }

    public void EnableDriverViewCam(bool status)
    {
        isDriverViewCam = status;
    }
}
