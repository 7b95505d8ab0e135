/*
 * Decides what the lobby shows first: the intro video once per save, otherwise the main lobby
 * panel, which also opens after the video ends or if starting the video throws.
 */
using System;
using UI.Content.Dialogues;
using UI.Content.Panels;
using UI.Core;
using UnityEngine;

public class LobbyEntry : MonoBehaviour
{
    [SerializeField] private string _introWindow;
    [SerializeField] private string _openWindow;
    
    private void Start()
    {
        try
        {
            // True means the video dialogue has taken over and its callback opens the panel, so
            // Start must not open it here.
            if (TryPlayVideo())
                return;
        }
        catch (Exception e)
        {
            Log.Error("TryPlayVideo exception: " + e.Message);
        }
        
        Get.MainUI.OpenPanel<UIMainLobbyPanel>();
    }

    private static bool TryPlayVideo()
    {
        if (UserDataController.Instance.IsReady &&
            !UserDataController.Instance.SaveUserData.Progress.WatchedVideo.Contains("IntroVideo"))
        {
            Get.MainUI.OpenDialogue<UIVideoDialogue>().OpenVideoClip("IntroVideo", true, true,
                error =>
                {
                    // Only a playback without error marks the video watched and saves at once, so
                    // a failed playback is tried again on the next visit.
                    if (error == false)
                    {
                        try
                        {
                            UserDataController.Instance.SaveUserData.Progress.WatchedVideo.Add("IntroVideo");
                            UserDataController.Instance.SaveAll(true);
                        }
                        catch (Exception e)
                        {
                            Log.Error("Exception after video: " + e.Message);
                        }
                    }
                    
                    Get.MainUI.OpenPanel<UIMainLobbyPanel>();
                });
            return true;
        }

        return false;
    }
}
