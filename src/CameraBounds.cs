/*
 * Passes its own CompositeCollider2D to the camera singleton as confinement bounds.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviour
{
    private void Start()
    {
        CameraController.Instance.SetCameraBounds(GetComponent<CompositeCollider2D>());
    }
}
