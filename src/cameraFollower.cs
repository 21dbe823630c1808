/*
 * Eases the camera toward the target plus offset every physics step, aiming it at the target.
 */
using UnityEngine;

public class cameraFollower : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float smoother = 0.125f;

    private void FixedUpdate()
    {
        Vector3 desiredPosition = target.position + offset;
        // At 0.125, each step closes an eighth of the remaining gap.
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoother);
        transform.position = smoothedPosition;

        transform.LookAt(target);
        
    }
}
