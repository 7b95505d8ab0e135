/*
 * Serializable save section holding the current level, planet and planet system numbers, active
 * boosters, per-level progress, soft currency, watched videos and promocodes. Update pulls the
 * three current numbers from the LevelController singleton and rebuilds the soft currency list
 * from the GameController inventory, so saved values reflect live state only as of the last Update
 * call.
 */
using System;
using System.Collections.Generic;
using GameEngine.Core;

[Serializable]
public class ProgressData : ISaveData
{
    [Serializable]
    public class BoosterData
    {
        public BoosterId BoosterId;
        public int Amount;
    }
    
    [Serializable]
    public class SoftCurrencyData
    {
        public SoftCurrencyType Type;
        public int Amount;
    }

    public int CurrLevelNum;
    public int CurrPlanetNum;
    public int CurrPlanetSystemNum;
    public List<BoosterData> ActiveBoosters = new List<BoosterData>();
    public List<LevelProgress> Levels = new List<LevelProgress>();
    public int LastEnterLobbyLevelId;
    public List<SoftCurrencyData> SoftCurrency = new List<SoftCurrencyData>();
    public List<string> WatchedVideo = new List<string>();

    public List<Promocode> Promocodes = new List<Promocode>();

    [Serializable]
    public class Promocode
    {
        public string Code;
        public int PlanetNumber;
    }

    public void Apply()
    {
    }

    public void Update()
    {
        CurrLevelNum = LevelController.Instance.CurrLevelNum;
        CurrPlanetNum = LevelController.Instance.CurrPlanetNum;
        CurrPlanetSystemNum = LevelController.Instance.CurrPlanetSystemNum;
        
        // Cleared first so repeated Update calls replace the entries instead of appending
        // duplicates; one entry is then added for each key-value pair in the inventory.
        SoftCurrency.Clear();
        foreach (var softCurrency in GameController.Instance.Inventory.SoftCurrency)
        {
            SoftCurrency.Add(new SoftCurrencyData()
            {
                Amount = softCurrency.Value,
                Type = softCurrency.Key
            });
        }
    }
}
