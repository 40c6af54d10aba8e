/*
 * Places the camera behind and above a target after each frame's movement. Height eases toward the
 * target's height plus the height offset, while yaw is forced to zero, so the camera sits distance
 * units toward world -Z from the target and looks at it.
 */
using UnityEngine;

// This script should be attached to the camera

public class SmoothFollow : MonoBehaviour
{
    public Transform target;// set the target as a main car
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    void LateUpdate()
    {
        if (!target)
            return;
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // With heightDamping 2 at 0.02 s per frame, each frame closes 4 percent of the remaining
        // height gap.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        currentRotationAngle = 0;

        Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);

        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;

        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);
    }
}
