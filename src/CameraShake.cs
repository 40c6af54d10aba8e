using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    // How long the object should shake for.
    public float shakeDuration;
    // Create a local reference to this Transform component.
    public Transform camTransform;

    // How much the camera shakes.
    public float shakeAmount = 0.7f;

    // How much the camera shake will decrease over time.
    public float decreaseFactor = 1.0f;

    Vector3 origPos = Vector3.zero;

    void Start()
    {
        StartCoroutine(WaitForCameraStable(1.0f));
    }
    void Update()
    {
        // A zero origin means the rest position is not recorded yet, so the camera is not moved.
        if (origPos == Vector3.zero) 
        {
            return;
        }
        // Generate a random point inside the sphere with radius 1.0f.
        // Set the local position to that point times the shake amount.
        camTransform.localPosition = origPos + Random.insideUnitSphere * shakeAmount;
    }

    
     /// <summary>
     /// Waits for the camera to settle before recording the point to shake around. A shakeAmount of
     /// zero then holds it there.
     /// </summary>
     IEnumerator WaitForCameraStable(float time)
     {
         yield return new WaitForSeconds(time);
        // Get the original position of this Transform component.
        // This will serve as the point to shake around.
        origPos = camTransform.localPosition;
     }
}
