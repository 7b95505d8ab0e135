/*
 * ScriptableObject holding game-wide values: planet systems with their planet view prefabs, level
 * and booster limits, promo-code planet numbers, a core prefab and button click audio.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSettings : ScriptableObject
{
    public PlanetSystemSettings[] PlanetSystems;
    public int PlayableLevelLimit = 10;
    public int BoosterStarUsableAmount = 1;
    public int BoosterInvincibilityUsableAmount = 5;
    public float BoosterInvincibilityDuration = 15;

    /// <summary>
    /// These initial values only seed a newly created asset; Unity serialization replaces the list
    /// with whatever the asset has saved.
    /// </summary>
    public List<int> PromocodePlanets = new List<int>()
    {
        1,
        3,
        6,
    };

    public GameObject MainCore;

    public AudioSettings Audio;

    [Serializable]
    public class PlanetSettings
    {
        public string Id;
        public UIPlanetView ViewPrefab;
    }

    [Serializable]
    public class PlanetSystemSettings
    {
        public string Id;
        public PlanetSettings[] Planets;
    }

    [Serializable]
    public class AudioSettings
    {
        public AudioClip ButonClick;
    }
}
