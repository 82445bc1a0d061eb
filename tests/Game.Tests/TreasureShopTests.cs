/*
 * Drives saved runs in scene 3 through a fight, chest, relic cards, next island and shop, then
 * checks what TreasureManager, InterfaceShop and the player's managers end up holding and what is
 * written to PlayerPrefs for the next launch. Run writes the prefs before loading the scene, so
 * the first frame starts from them. Private state such as m_Golds, m_Relics and m_Items is read by
 * name through SceneKit.Get. Fixed seeds make draws repeat, and the statistical theories loop
 * hundreds of times and allow for spread.
 */
using System.Collections.Generic;
using System.Linq;
using Item;
using Play;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TreasureShopTests
    {
        // A saved run continued in Map2: its island of that level is drawn at once.
        internal static Session Run(int seed, int luck, int gold = 0, int level = 0, int potions = 1, int life = 100)
        {
            // The seed goes to the Host, so the same seed and prefs give the same draws.
            Session s = new Session(seed);
            Session.Prefs(("Continu", 1), ("Tutorial", 1), ("PLife", life), ("PMaxLife", 100), ("GameLevel", level),
                ("Luck", luck), ("Gold", gold), ("Potion", potions));
            PlayerPrefs.SetString("tuto", "MadeTuto");
            s.Load(3);
            return s;
        }

        // Wins the island's fight and loots whatever chest it left, taking the first relic card.
        static void FightAndLoot(Session s)
        {
            MissionTests.Fight(s);
            // All three chest kinds are clicked because only the one the island drew is there.
            // Relic1 is clicked twice, the same pattern the relic test uses before confirming.
            s.Do("click Chest", "click RelicChest", "click BossChest", "wait 1", "click TakeGold", "wait 1", "click Relic1", "click Relic1", "wait 2");
        }

        static TreasureManager T => TreasureManager.Instance;

        [Fact]
        public void ARelicChestGivesItsGoldOnceThenTwoCardsAndTheChosenRelicIsEquipped()
        {
            using Session s = Run(28, 8);
            MissionTests.Fight(s);
            // The multiplier is set after the fight but before the chest opens, so it applies to
            // the gold drawn.
            PlayerData.Instance.GoldMultiplieur = 50;
            // TakeGold is clicked twice, yet Coin ends equal to one payment: the chest pays out
            // only once.
            s.Do("click RelicChest", "wait 1", "click TakeGold", "wait 1", "click TakeGold", "wait 1");
            int gold = SceneKit.Get<int>(T, "m_Golds");
            Assert.InRange(gold, 45, 73);
            Assert.Equal(gold, PlayerData.Instance.Coin);
            Relic[] cards = SceneKit.Get<List<Relic>>(T, "m_Relics").ToArray();
            GameItem second = cards[1].GetComponent<GameItem>();
            Assert.NotEqual(cards[0].GetComponent<GameItem>().ItemId, second.ItemId);
            Assert.Equal(second.NameItem, Session.Find<Text>("Card2Name").text);

            s.Do("click Relic2", "click Relic2", "wait 2", "click Confirm1", "wait 1");
            // Only the chosen card's relic is equipped, and it is the very object shown on the
            // card.
            Assert.Equal(new[] { cards[1] }, PlayerRelicManager.Instance.Relics);
            Assert.True(cards[1].gameObject.activeInHierarchy); // the card's own relic, not the prefab
            Assert.NotNull(Host.Find("NextIsland"));
        }

        /// <summary>
        /// Luck rises by one per island and is capped at 9: 3 goes to 4, while 9 stays 9. The level
        /// goes from 0 to 1.
        /// </summary>
        [Theory]
        [InlineData(3, 4)]
        [InlineData(9, 9)]
        public void NextIslandRaisesLuckUpToTheMaxSavesTheRunAndStartsTheNextLevel(int luck, int next)
        {
            using Session s = Run(1, luck);
            FightAndLoot(s);
            s.Do("click NextIsland", "wait 4");
            Assert.Equal((next, 1), (GameManager.Instance.Luck, GameManager.Instance.CurrentLevel));
            Assert.Equal((1, next, 1, PlayerData.Instance.Coin), (PlayerPrefs.GetInt("Continu"), PlayerPrefs.GetInt("Luck"), PlayerPrefs.GetInt("GameLevel"),
                PlayerPrefs.GetInt("Gold")));
            // The saved Relics string must match the manager's ToString, so the next launch can
            // rebuild the same set.
            Assert.Equal(PlayerRelicManager.Instance.ToString(), PlayerPrefs.GetString("Relics"));
        }

        /// <summary>
        /// Reads the shop's current stock, which ReloadShop replaces.
        /// </summary>
        static List<GameItem> Stock() => SceneKit.Get<List<GameItem>>(InterfaceShop.Instance, "m_Items");

        [Fact]
        public void TheShopSellsByLuckAndWhatIsBoughtOutlivesTheReloadAndTheWayOut()
        {
            using Session s = Run(3, 9, 1000);
            FightAndLoot(s);
            s.Do("click GoShop", "wait 3");
            List<GameItem> items = Stock().ToList();
            // At luck 9 the stock is ordered: a potion, then a weapon of rarity index 2, then
            // relics that are only Rare or Boss.
            Assert.Equal(Inventory.PotionID, items[0].ID);
            Assert.Equal(2, items[1].GetComponent<Weapon>().RarityIndex);
            Assert.All(items.Skip(2), i => Assert.Contains(i.GetComponent<Relic>().Rarity, new[] { Rarity.Rare, Rarity.Boss }));
            int coin = PlayerData.Instance.Coin, potions = PlayerData.Instance.Inventory.NbPotions;
            // The first Buy takes the first item, the potion, then Item2 and Item3 are bought, so
            // the cost is the sum of the first three prices.
            s.Do("click Buy", "click Item2", "click Buy", "click Item3", "click Buy");
            Assert.Equal(coin - items.Take(3).Sum(i => i.Price), PlayerData.Instance.Coin);
            Assert.Equal(potions + 1, PlayerData.Instance.Inventory.NbPotions);
            Assert.Same(items[1].GetComponent<Weapon>(), PlayerData.Instance.Inventory.Weapon);
            Assert.Contains(items[2].GetComponent<Relic>(), PlayerRelicManager.Instance.Relics);

            s.Do("click ReloadShop", "wait 1");
            // After a reload the unsold fourth item is destroyed and tests false under Unity's
            // object check, while the stock is back to four items.
            Assert.False(items[3]);
            Assert.Equal(4, Stock().Count);
            s.Do("click LeaveShop", "wait 3");
            // Bought items are not destroyed when the shop is left.
            Assert.True(items[1] && items[2]);
            // Leaving the shop drops luck from 9 back to 0 and moves to level 1 while the run
            // stays marked to continue.
            Assert.Equal((0, 1, 1), (GameManager.Instance.Luck, GameManager.Instance.CurrentLevel, PlayerPrefs.GetInt("Continu")));
            Assert.Contains(items[2].ItemId.ToString(), PlayerPrefs.GetString("Relics"));
        }

        [Fact]
        public void TheNextLaunchContinuesWithTheLuckShownAfterTheShopAndTheLastWeaponBoughtBeforeARelic()
        {
            using Session s = Run(3, 8, 1000);
            FightAndLoot(s);
            // Two weapons are bought, with a reload in between, and then a relic. The next launch
            // must keep the second weapon and not the starting woodsword1.
            s.Do("click GoShop", "wait 3", "click Item2", "click Buy", "click ReloadShop", "wait 1", "click Item2", "click Buy", "click Item3", "click Buy",
                "click LeaveShop", "wait 3");
            string luck = Session.Find<Text>("Luck").text;
            ItemName weapon = PlayerData.Instance.Inventory.Weapon.GetComponent<GameItem>().ItemId;
            Assert.NotEqual(ItemName.woodsword1, weapon);
            s.Restart(3);
            s.Load(3);
            // Restart with the same seed and reload, then compare with the luck text and weapon
            // captured before.
            Assert.Equal(luck, Session.Find<Text>("Luck").text);
            Assert.Equal(weapon, PlayerData.Instance.Inventory.Weapon.GetComponent<GameItem>().ItemId);
        }

        // Chest and relic chances (percent) by luck: no relic below 3, a boss chest at 9 only; the gold by the chest's kind.
        [Theory]
        [InlineData(0, 30, 0, 0)]
        [InlineData(3, 80, 20, 0)]
        [InlineData(9, 100, 100, 20)]
        public void ChestRelicAndBossChestChancesAndGoldFollowTheLuck(int luck, int chest, int relic, int boss)
        {
            using Session s = Run(1, luck);
            // Over 400 draws, count divided by 4 is a percentage. At luck 3, for example, about
            // 320 chests give 80, accepted from 72 to 88.
            int chests = 0, relics = 0, bosses = 0;
            for (int i = 0; i < 400; i++)
            {
                // Resetting before each draw keeps every iteration independent of the last chest.
                T.ResetValueChest();
                T.InitTreasur();
                int gold = SceneKit.Get<int>(T, "m_Golds");
                (int min, int max) = T.BossRelic() ? (200, 499) : T.HasRelic() ? (30, 49) : (5, 14);
                Assert.InRange(gold, min, max);
                chests += T.HasChest() ? 1 : 0; relics += T.HasRelic() ? 1 : 0; bosses += T.BossRelic() ? 1 : 0;
            }
            Assert.InRange(chests / 4, chest - 8, chest + 8);
            Assert.InRange(relics / 4, relic - 8, relic + 8);
            // Boss chests are rarer, so the band is relative, 60 to 140 percent of the expected
            // value: at 20 it accepts 12 to 28.
            Assert.InRange(bosses / 4, boss * 3 / 5, boss * 7 / 5);
        }

        [Fact]
        public void RelicCardsAreTwoDifferentRelicsOfTheDrawnRarities()
        {
            using Session s = Run(1, 0);
            List<Rarity> drawn = new List<Rarity>();
            // 200 pairs give 400 relics. Between 120 and 200 of them must be Rare and all the rest
            // Common.
            for (int i = 0; i < 200; i++)
            {
                List<ARelic> pair = T.GetRelics();
                Assert.NotEqual(pair[0].GetComponent<GameItem>().ItemId, pair[1].GetComponent<GameItem>().ItemId);
                drawn.AddRange(pair.Select(r => r.GetComponent<Relic>().Rarity));
            }
            Assert.InRange(drawn.Count(r => r == Rarity.Rare), 120, 200);
            Assert.Equal(400, drawn.Count(r => r == Rarity.Rare || r == Rarity.Common));
            T.Boss = true;
            for (int i = 0; i < 20; i++)
                Assert.Equal(new[] { Rarity.Boss, Rarity.Rare }, T.GetRelics().Select(r => r.GetComponent<Relic>().Rarity).OrderByDescending(r => r == Rarity.Boss));
        }

        [Fact]
        public void PricesTakeThePromotionAndTraderAndABuyNeedsGoldStockAndRoomForAPotion()
        {
            using Session s = Run(1, 0, 1000);
            PlayerData.Instance.ShopPercentPromotion = 20;
            PlayerRelicManager.Instance.Equip(Object.Instantiate(RelicManager.instance.GetRelicById(ItemName.TradeRelic)));
            // ActiveShop restocks after the promotion and trader relic are in place, so the new
            // prices include both.
            GameManager.Instance.ActiveShop();
            s.Do("wait 1");
            Assert.Equal(new[] { 16, 52, 39, 39 }, Stock().Select(i => i.Price));
            Assert.All(Stock(), i => Assert.True(i.Promotion));

            // Item is a zero-based stock index while the button names count from 1. A refused buy
            // must leave coin, potions, stock quantity and weapon exactly as they were.
            void Unchanged(int item, System.Action setup)
            {
                setup();
                (int, int, int, Weapon) before = (PlayerData.Instance.Coin, PlayerData.Instance.Inventory.NbPotions, Stock()[item].Quantity, PlayerData.Instance.Inventory.Weapon);
                s.Do("click Item" + (item + 1), "click Buy");
                Assert.Equal(before, (PlayerData.Instance.Coin, PlayerData.Instance.Inventory.NbPotions, Stock()[item].Quantity, PlayerData.Instance.Inventory.Weapon));
            }
            // The potion is refused when potions are full, then when its stock is zero.
            Unchanged(0, () => PlayerData.Instance.Inventory.NbPotions = PlayerData.Instance.Inventory.MaxPotions);
            Unchanged(0, () => { PlayerData.Instance.Inventory.NbPotions = 0; Stock()[0].Quantity = 0; });
            // 51 coins is one short of the weapon's price of 52, so the buy is refused.
            Unchanged(1, () => PlayerData.Instance.Coin = 51);
        }
    }
}
