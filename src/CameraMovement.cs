/*
 * Places this camera relative to a target transform in LateUpdate, after the target has moved that
 * frame, then either aims the camera at it or copies its rotation.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField]
    public Transform target;

    [SerializeField] private Vector3 offsetPosition;
    [SerializeField] private Space offsetPositionSpace = Space.Self;
    [SerializeField] private bool lookAt = true;

    private void LateUpdate()
    {
        Refresh();
    }

    public void setTarget(Transform t)
    {
        target = t;
    }

    public void Refresh()
    {
        if (target == null)
        {
            Debug.LogWarning("Missing target ref !", this);

            return;
        }

        // compute position
        if (offsetPositionSpace == Space.Self)
        {
            // In Self space the offset turns and scales with the target, so an offset of (0,2,-5)
            // stays behind it as it rotates.
            transform.position = target.TransformPoint(offsetPosition);
        }
        else
        {
            transform.position = target.position + offsetPosition;
        }

        // compute rotation
        if (lookAt)
        {
            transform.LookAt(target);
        }
        else
        {
            transform.rotation = target.rotation;
        }
    }
}
