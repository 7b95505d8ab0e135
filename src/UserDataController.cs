/*
 * A lazily created singleton that keeps one SaveUserData in memory and stores it as encrypted JSON
 * in the persistent data folder. The first access reads and decrypts the save, and falls back to
 * fresh data when the file is missing or can't be parsed. SaveAll stamps the save time, optionally
 * lets the data update itself, then serializes, encrypts and overwrites the file; it skips when
 * there is no data, a save is running or asset bundles are loading. Level progress is looked up
 * and merged by id, and each merge triggers a save.
 */
using System;
using System.IO;
using System.Text;
using GameEngine.Core;
using GameEngine.Events;
using UnityEngine;

public class UserDataController : IStorageController
{
    #region Fields

    public const string SAVE_FILENAME = "data.json";
    public const string SAVE_FILENAME_COPY = "data_copy.json";

    private static UserDataController _instance;
    /// <summary>
    /// Set for the duration of a write so that a re-entrant SaveAll returns at once.
    /// </summary>
    private bool _busy;
    private string _savePath;
    private bool _waitWritting;

    #endregion

    #region Core

    public static UserDataController Instance
    {
        get
        {
            // Init reads the save file synchronously, so the first access to Instance does file
            // I/O.
            if (_instance == null)
            {
                _instance = new UserDataController();
                _instance.Init();
            }

            return _instance;
        }
    }

    #endregion

    public bool DontEncryptLocalSaves { get; set; }

    public bool IsReady { get; private set; }

    public ProgressData Progress => SaveUserData.Progress;
    public SaveUserData SaveUserData { get; private set; }

    private void Init()
    {
        _savePath = Application.persistentDataPath + "/" + SAVE_FILENAME;
        Debug.Log("Save path: " + _savePath);

        IsReady = false;
        ReadAll();
        IsReady = true;
    }

    public void ResetProgress()
    {
        if (File.Exists(_savePath))
        {
            // The file and all PlayerPrefs are removed before fresh data is written without
            // Update, so the empty state is saved as is; if SaveAll skips, the file stays deleted
            // until the next save succeeds.
            File.Delete(_savePath);
        }
        PlayerPrefs.DeleteAll();

        SaveUserData = new SaveUserData();
        SaveAll(true);

        // The level controller gets the empty progress before the reset event is raised.
        LevelController.Instance.HandleSavedData(SaveUserData.Progress);

        EventManager.TriggerEvent(new GameEvent()
        {
            EventName = "resetProgress"
        });
    }

    public void SaveAll(bool withoutUpdate = false)
    {
        if (SaveUserData == null)
        {
            return;
        }

        if (_waitWritting)
        {
            return;
        }

        if (_busy)
        {
            return;
        }
        
        // While bundles are loading the save is dropped, not queued; nothing here retries it.
        if (AssetBundlesLoader.HasInstance && AssetBundlesLoader.Instance.HasLoadingBundles)
        {
            return;
        }
        
        _busy = true;

        // The save time is stamped even when withoutUpdate skips SaveUserData.Update.
        SaveUserData.SaveTime = DateTimeUtils.GetCurrentTime();
        if (!withoutUpdate)
        {
            SaveUserData.Update();
        }

        // A write that throws still clears _busy, so later saves are not skipped.
        try
        {
            WriteAll();
        }
        finally
        {
            _busy = false;
        }
    }

    public void ReadAll()
    {
        // Reads only when nothing is in memory, so calling it again keeps the current data instead
        // of reloading it.
        if (SaveUserData == null)
        {
            SaveUserData = ReadLocalSaves();
        }

        if (SaveUserData == null)
        {
            SaveUserData = new SaveUserData();
        }
    }

    public void WriteAll()
    {
        if (SaveUserData == null)
        {
            SaveUserData = new SaveUserData();
        }

        var json = SaveUserData.ToJson();

        WriteLocalSaves(json);
    }

    private SaveUserData ReadLocalSaves()
    {
        SaveUserData data = null;

        if (File.Exists(_savePath))
        {
            // The file is read outside the try, so an I/O error propagates, while a decrypt or
            // parse error is logged and returns null, which leads to fresh data.
            var json = Encoding.UTF8.GetString(File.ReadAllBytes(_savePath));
            try
            {
                // Uses the same key as WriteLocalSaves; if either changes, existing saves fail to
                // decrypt and progress starts fresh.
                json = EncryptStringSample.StringCipher.Decrypt(json, "SAVE_ENCRYPTION_KEY");
                json = FixSaves(json);

                data = SaveUserData.FromJson(json);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Cant parse json! {0} {1}", e.Message, e.StackTrace);
            }
        }

        return data;
    }

    private string FixSaves(string str)
    {
        return str;
    }

    private void WriteLocalSaves(string data)
    {
        data = EncryptStringSample.StringCipher.Encrypt(data, "SAVE_ENCRYPTION_KEY");
        WriteLocalSaves(Encoding.UTF8.GetBytes(data));
    }

    private void WriteLocalSaves(byte[] bytes)
    {
        // An empty payload is not written, and the existing file is left as it is.
        if (bytes.Length < 1)
        {
            return;
        }

        if (string.IsNullOrEmpty(_savePath))
        {
            Debug.LogError("[LocalStorage.WriteLocalSaves] _savePath IS NULL OR EMPTY!");
            return;
        }

        // File.Create truncates any existing save before the new bytes are written; the using
        // block disposes the stream even if Write throws.
        using (var f = File.Create(_savePath))
        {
            f.Write(bytes, 0, bytes.Length);
            f.Flush();
            f.Close();
        }
    }
    
    public LevelProgress GetLevelProgress(int lvlId)
    {
        // Returns null when no level has that id, since List.Find returns the default.
        return SaveUserData.Progress.Levels.Find(x => x.Id == lvlId);
    }

    public void SaveLevelProgress(LevelProgress data)
    {
        if (data == null)
        {
            throw new ArgumentNullException();
        }

        var index = SaveUserData.Progress.Levels.FindIndex(x => x.Id == data.Id);
        if (index != -1)
        {
            // An existing entry is updated in place through Set, so references held to it stay
            // valid; a new id appends the passed object itself.
            SaveUserData.Progress.Levels[index].Set(data);
        }
        else
        {
            SaveUserData.Progress.Levels.Add(data);
        }

        // Each change is saved at once, subject to SaveAll's skip conditions.
        SaveAll();
    }
}
