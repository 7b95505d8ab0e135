/*
 * Designer-editable asset, created from the Settings menu, that lists achievements, each with an
 * AchievementId, Gplay and iOS id strings, an icon name and tasks.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "AchievementsSettings", menuName = "Settings/Achievements Settings")]
public class AchievementsSettings : ScriptableObject
{
    public Data[] Achievements;
    
    [Serializable]
    public class Task
    {
        public int Target;
        public string RewardId;
    }
    
    [Serializable]
    public class Data
    {
        public AchievementId Id;
        public string GplayId;
        public string IosId;
        public string IconName;
        /// <summary>
        /// Each task pairs an int target with a reward id string.
        /// </summary>
        public Task[] Tasks;
    }
}
