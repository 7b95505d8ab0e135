/*
 * Shows a timed tutorial shot: ShowTutorial locks player input and enables a virtual camera, then
 * after Duration seconds unlocks input and disables the camera again.
 */
using GameEngine.GameInput;
using Cinemachine;
using System.Collections;
using UnityEngine;

public class IngameTutorial : MonoBehaviour
{
    public CinemachineVirtualCamera VCam;
    
    public float Duration = 3f;
    
    
    private void Awake()
    {
        // Starts hidden, so the camera takes over only while the routine runs.
        VCam.gameObject.SetActive(false);
    }

    public void ShowTutorial()
    {
        StartCoroutine(TutorialRoutine());
    }

    private IEnumerator TutorialRoutine()
    {
        PlayerInput.Instance.LockInput(true);
        VCam.gameObject.SetActive(true);
        yield return new WaitForSeconds(Duration);
        PlayerInput.Instance.UnlockInput();
        VCam.gameObject.SetActive(false);
    }
}
