using System;
using System.Collections.Generic;
using System.Linq;
using GameEngine.Core;
using SimpleJSON;
using TMPro;
using UI.Content.Components;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EconomyTests : SysTest
    {
        public class Gem : MonoBehaviour { }
        public class GemSlot : Container<Gem> { }
        public class Skin : ShopItem
        {
            public int Shown;
            /// <summary>
            /// Counts popups instead of showing one, so a test can tell whether a purchase went
            /// through.
            /// </summary>
            public override void ShowPopup() => Shown++;
        }

        static GameEngine.InventorySystem.Inventory Inventory => GameController.Instance.Inventory;

        [Fact]
        public void CurrenciesChangeAndTheHudFollows()
        {
            // The saved 7 coins are seeded before the HUD is built, so the panel reads them when
            // it starts.
            UserDataController.Instance.Progress.SoftCurrency.Add(new ProgressData.SoftCurrencyData { Type = SoftCurrencyType.Coins, Amount = 7 });
            TMP_Text coins = null, stars = null;
            Host.BuildScene(() =>
            {
                coins = SysKit.Make<TMP_Text>("Coins");
                coins.gameObject.AddComponent<HUD_CoinsPanel>().With("_quantityText", coins);
                stars = SysKit.Make<TMP_Text>("Stars");
                var tracker = stars.gameObject.AddComponent<SoftCurrencyTracker>();
                tracker.AmountText = stars;
                tracker.CurrencyType = SoftCurrencyType.Stars;
            });
            Assert.Equal("7", coins.text);
            Assert.Equal("0", stars.text);

            Inventory.AddCoins(5);
            Inventory.AddSoftCurrency(SoftCurrencyType.Stars, 2);
            // 7 + 5 = 12 coins and 0 + 2 = 2 stars, and both texts update without a frame step.
            Assert.Equal("12", coins.text);
            Assert.Equal("2", stars.text);

            // SaveAll writes the inventory amounts back into the progress data.
            UserDataController.Instance.SaveAll();
            var saved = UserDataController.Instance.Progress.SoftCurrency.ToDictionary(c => c.Type, c => c.Amount);
            Assert.Equal(12, saved[SoftCurrencyType.Coins]);
            Assert.Equal(2, saved[SoftCurrencyType.Stars]);

            UnityEngine.Object.Destroy(stars.gameObject);
            // The step lets the destruction take effect before the next change.
            Host.Step(SysKit.Dt);
            Inventory.AddSoftCurrency(SoftCurrencyType.Stars, 1);
            Assert.Equal("2", stars.text); // a destroyed tracker follows no more
        }

        [Fact]
        public void EventVariableFiresOnlyWhenTheCheckedValueChanges()
        {
            // The check clamps negative values to 0 before storing them.
            var value = new EventVariable<int>(v => Math.Max(0, v));
            var seen = new List<(int, int)>();
            value.OnValueChange += (now, before) => seen.Add((now, before));
            value.Value = 5;
            value.Value = 5;
            value.Value = -3;
            // The repeated 5 does not fire, and -3 is clamped to 0, which fires with the previous
            // value 5; the first change reports 0 as the earlier value.
            Assert.Equal(new[] { (5, 0), (0, 5) }, seen);
            Assert.Equal(0, (int)value);
            var text = new EventVariable<string> { Value = "a" };
            text.Value = null;
            // After null is assigned, the earlier "a" is what PrevValue returns.
            Assert.Equal("a", text.PrevValue);
        }

        [Fact]
        public void ContainerHoldsOneContentAndRefusesASecondInsert()
        {
            var slot = SysKit.Make<GemSlot>("Slot");
            slot.transform.position = new Vector3(2, 1, 0);
            var gem = SysKit.Make<Gem>("Gem");
            int inserted = 0, extracted = 0;
            slot.OnInsertEvent += g => inserted++;
            slot.OnExtractEvent += g => extracted++;

            slot.Insert(gem);
            Assert.Same(slot.transform, gem.transform.parent);
            // Insert parents the gem to the slot and moves it to the slot's position (2, 1, 0).
            Assert.Equal(new Vector3(2, 1, 0), gem.transform.position);
            Assert.Throws<Exception>(() => slot.Insert(SysKit.Make<Gem>("Other")));
            Assert.Throws<NullReferenceException>(() => slot.Insert(null));
            // Neither failed insert replaces the content.
            Assert.Same(gem, slot.Content);

            Assert.Same(gem, slot.Extract());
            Assert.Null(gem.transform.parent);
            Assert.Null(slot.Extract());
            // Extracting from an empty slot returns null and fires no extract event, so each event
            // fired once.
            Assert.Equal((1, 1), (inserted, extracted));
        }

        [Fact]
        public void AchievementLevelsAreReachedOnceAndAwardedOnce()
        {
            var achievements = GameController.Instance.Achievements;
            var id = AchievementId.CollectStars;
            // The achievement has two levels, at 10 and 20 points, paying 5 and 50 coins.
            achievements.AddAchievement(id, new[] { 10f, 20f }, new[] { 5, 50 });
            int reached = 0;
            achievements.onAchievement += _ => reached++;

            achievements.AddPointsToAchievement(id, 12);
            achievements.AddPointsToAchievement(id, 1);
            achievements.AddPointsToAchievement(AchievementId.SpentTimeInGame, 100);
            // 12 points reach the first level; the extra point does not reach it again, and points
            // for another id do not count here.
            Assert.Equal(1, reached);
            Assert.Equal(new[] { id }, achievements.GetNeedAwardAchievements());

            achievements.AwardAchievement(id);
            // The second award pays nothing, so 5 coins are paid once.
            achievements.AwardAchievement(id);
            Assert.Equal(5, Inventory.GetCurrencyAmount(SoftCurrencyType.Coins));
            Assert.Empty(achievements.GetNeedAwardAchievements());

            // 13 + 10 = 23 points pass 20, reaching the second level (index 1).
            achievements.AddPointsToAchievement(id, 10);
            Assert.Equal(2, reached);
            Assert.True(achievements.GetAchievement(id).IsAchieved(1));
            achievements.AwardAchievement(id);
            // The second award adds 50 to the 5 already paid, making 55.
            Assert.Equal(55, Inventory.GetCurrencyAmount(SoftCurrencyType.Coins));
        }

        [Fact]
        public void BuyingChecksTheBalance()
        {
            var skin = ScriptableObject.CreateInstance<Skin>();
            var price = new Price { currencyType = SoftCurrencyType.Coins, value = 10 };
            Inventory.AddCoins(9);
            skin.Buy(price);
            skin.Buy(new Price { currencyType = SoftCurrencyType.Artifacts, value = 0 });
            // Neither the 10-coin price against 9 coins nor the zero price in Artifacts shows the
            // popup.
            Assert.Equal(0, skin.Shown);

            Inventory.AddCoins(1);
            // With exactly 10 coins the 10-coin purchase goes through.
            skin.Buy(price);
            Assert.Equal(1, skin.Shown);
        }

        [Fact]
        public void RewardListsParseAndRefuseUnknownEntries()
        {
            // A numeric amount parses whether it is a JSON string ("25") or a number (3), and the
            // id "coins" is lowercase while "Lives" is capitalised.
            var list = new RewardsList((JSONArray)JSONNode.Parse("[{\"id\":\"coins\",\"amount\":\"25\"},{\"id\":\"Lives\",\"amount\":3}]"));
            Assert.Equal(2, list.Rewards.Count);
            Assert.Equal(25, list.GetCoinsReward().GetCoinsValue());
            Assert.Equal("3", list.Rewards[1].GetUIText());

            // An unknown id throws ArgumentException, and a non-numeric amount throws
            // FormatException.
            Assert.Throws<ArgumentException>(() => new RewardsList((JSONArray)JSONNode.Parse("[{\"id\":\"gems\",\"amount\":1}]")));
            Assert.Throws<FormatException>(() => new RewardsList((JSONArray)JSONNode.Parse("[{\"id\":\"coins\",\"amount\":\"many\"}]")));
        }
    }
}
