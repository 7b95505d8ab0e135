/*
 * On start, caps the frame rate at 30, passes saved progress to the level controller if user data
 * is ready, then loads the lobby.
 */
using UnityEngine;

public class GameEntry : MonoBehaviour
{
    private void Start()
    {
        Application.targetFrameRate = 30;
        
        if (UserDataController.Instance.IsReady)
        {
            ProgressData progress = UserDataController.Instance.SaveUserData.Progress;
            LevelController.Instance.HandleSavedData(progress);
        }
        
        SceneLoader.Instance.LoadScene("Lobby");
    }
}
