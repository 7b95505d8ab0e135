/*
 * Root save record combining timestamps, build info, progress and settings, converted to and from
 * JSON with Unity's JsonUtility. Update asks both sections to capture live state and Apply asks
 * them to push it back, while ToJson and FromJson wrap serialization with the before and after
 * hooks.
 */
using System;
using GameEngine.Core;
using UnityEngine;

[Serializable]
public class SaveUserData : ISaveData
{
    public int CreateTime;
    
    /// <summary>
    /// save timestamp
    /// </summary>
    public int SaveTime;
    
    /// <summary>
    /// Билд, с которого сохраняется файл
    /// </summary>
    public int BuildNumber;

    public int MinSupportedVersion;
    
    public ProgressData Progress = new ProgressData();
    public SettingsData Settings = new SettingsData();

    public SaveUserData()
    {
        SaveTime = DateTimeUtils.GetCurrentTime();
        CreateTime = DateTimeUtils.GetCurrentTime();
    }

    public string ToJson()
    {
        BeforeSerialize();
        // JsonUtility writes only public or serialized fields and Serializable nested types, which
        // is why both sections and their list entries are public Serializable classes.
        return JsonUtility.ToJson(this);
    }

    public static SaveUserData FromJson(string json)
    {
        var result = JsonUtility.FromJson<SaveUserData>(json);
        result.AfterDeserialize();
        return result;
    }

    public void BeforeSerialize()
    {
    }

    public void AfterDeserialize()
    {
        
    }

    public void Update()
    {
        Progress.Update();
        Settings.Update();
    }

    public void Apply()
    {
        Progress.Apply();
        Settings.Apply();
    }
}
