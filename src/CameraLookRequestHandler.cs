using UnityEngine;

/// <summary>
/// Turns the view to a rotation: the body takes its heading, the camera the rest. Mouse look goes on
/// from there.
/// </summary>
public class CameraLookRequestHandler : MonoBehaviour
{
    [SerializeField] private Transform cameraTransform;

    public void CameraLookToQuaternion(Quaternion rotation)
    {
        Vector3 forward = rotation * Vector3.forward;
        transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0f);
        cameraTransform.rotation = rotation;
    }
}
