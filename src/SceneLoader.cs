/*
 * A persistent singleton that loads scenes by name, tracks the current and previous names, and
 * holds a Loading flag that turns away overlapping loads. When Unity reports that the active scene
 * changed, the flag clears, OnSceneWasChanged listeners run, and master volume drops to -100 and
 * fades back to 0 on the mixer over half a second.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Core.Sound;
using GameEngine.Core;

public class SceneLoader : MonoSingleton<SceneLoader>, ISceneLoader
{
    public string CurrSceneName { get; private set; }
    public string PrevSceneName { get; private set; }
    
    public bool Loading
    {
        get; private set;
    }

    public event Action OnSceneWasChanged;
    public event Action OnSceneLoadStarting;
    
    protected override void Init()
    {
        // Kept across loads so the activeSceneChanged subscription outlives each scene.
        DontDestroyOnLoad(this);

        SceneManager.activeSceneChanged += InvokeSceneChanged;
        CurrSceneName = SceneManager.GetActiveScene().name;
    }

    public void LoadScene(string sceneName)
    {
        if (Loading)
        {
            return;
        }
        
        // The names are updated before the load, so they already describe the target scene when
        // the change fires.
        PrevSceneName = CurrSceneName;
        CurrSceneName = sceneName;
        Loading = true;
        // SceneManager.LoadScene finishes on a later frame, so Loading stays true until
        // activeSceneChanged clears it.
        SceneManager.LoadScene(CurrSceneName);
    }

    private void InvokeSceneChanged(Scene arg0, Scene arg1)
    {
        Loading = false;
        Debug.LogFormat("[SceneLoader.SceneChanged] : {0} => {1}", PrevSceneName, CurrSceneName);
        OnSceneWasChanged?.Invoke();
        
        // Sets the volume to silent at once and then tweens the mixer parameter up, fading sound
        // in after each scene change.
        SoundManager.Instance.MasterVolume = -100;
        SoundManager.Instance.Mixer.DOSetFloat("MasterVolume", 0, 0.5f);
    }

    public float GetLoadingProgress()
    {
        return 1;
    }
}
