using UnityEngine;

public class CameraBounds : MonoBehaviour
{
    /// <summary>
    /// Runs in Start so the CameraController instance can already exist by then.
    /// </summary>
    private void Start()
    {
        var compositeCollider2D = GetComponent<CompositeCollider2D>();
        CameraController.Instance.SetCameraBounds(compositeCollider2D);
    }
}
