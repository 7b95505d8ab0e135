/*
 * Plays out a level win: Win starts a routine that sets the player's Victory animation, locks
 * input and switches to the victory camera, then after VictoryDuration unlocks input and posts the
 * level-end event.
 */
using Cinemachine;
using GameEngine.Events;
using GameEngine.GameInput;
using System.Collections;
using UnityEngine;

public class VictoryArea : MonoBehaviour
{
    public CinemachineVirtualCamera VCam_Victory;
    public float VictoryDuration = 2f;
    
    
    private void Awake()
    {
        VCam_Victory.gameObject.SetActive(false);
    }

    public void Win()
    {
        StartCoroutine(VictoryRoutine());
    }

    private IEnumerator VictoryRoutine()
    {
        GameController.Instance.GetPlayer()
            .CharacterAnimator.SetBool("Victory", true);
        PlayerInput.Instance.LockInput(true);
        VCam_Victory.gameObject.SetActive(true);
        
        yield return new WaitForSeconds(VictoryDuration);
        
        PlayerInput.Instance.UnlockInput();

        // The victory camera is not switched off here; only Awake disables it.
        EventManager.TriggerEvent(new LevelEvent(LevelEvent.EventTypes.PlayerTakeLevelEnd));
    }
}
