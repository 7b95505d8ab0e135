/*
 * Serializable audio settings: master, music and effects volumes defaulting to 1, with separate
 * mute flags for music and effects.
 */
using System;
using GameEngine.Core;

[Serializable]
public class SettingsData : ISaveData
{
    public float MasterVolume = 1f;
    public bool MuteMusics = false;
    public bool MuteEffects = false;
    public float MusicVolume = 1f;
    public float EffectsVolume = 1f;

    public void Apply()
    {
    }

    public void Update()
    {

    }
}
