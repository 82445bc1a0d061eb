using System;
using System.Collections.Generic;
using System.Linq;
using Ennemy;
using Fight;
using Item;
using Player;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // Each relic of the scene's RelicManager handed over by the game's own path (the shop's Inventory.AddItem on an
    // instance, the treasure card, a saved run), its event fired, and the figure its Active changes.
    public class RelicTests
    {
        /// <summary>
        /// Shorthand used by every case below; PlayerData is a single shared instance, so each case
        /// sets the figures it reads.
        /// </summary>
        static PlayerData P => PlayerData.Instance;
        static EnnemyClass Foe(int i) => FightManager.Instance.Ennemy[i];
        static void Fire(GameEvent e, Scene scene = Scene.Fight, int times = 1)
        {
            // Each call fires the event once more, so chance-based relics get several tries within
            // one case.
            for (int i = 0; i < times; i++) PlayerRelicManager.Instance.ActiveRelics(scene, e);
        }
        static bool Shown(string name) => Host.Find(name) != null;
        static string Text(string name) => Session.Find<Text>(name).text;
        /// <summary>
        /// Matches whole ids in the comma-separated list (as in "fleuret,SurviveRelic"), so one id
        /// that is part of another does not count.
        /// </summary>
        static bool Kept(ItemName id) => PlayerRelicManager.Instance.ToString().Split(',').Contains(id.ToString());

        // A new run on Map2: the first island holds a crab (Foe 0) and a pirate (Foe 1).
        static Session Run(ItemName id, int life = 100)
        {
            Session s = new Session();
            s.Load(3);
            // Life is set after the scene has run its first seconds, just before the relic is
            // added.
            s.Do("wait 3");
            P.Life = life;
            // An instance is handed over, as the shop does, rather than RelicManager's own relic
            // object.
            Inventory.Instance.AddItem(Object.Instantiate(RelicManager.instance.GetRelicById(id).gameObject).GetComponent<GameItem>());
            return s;
        }

        /// <summary>
        /// The row's order is the theory's parameter order; a relic is expected to stay equipped
        /// unless told otherwise.
        /// </summary>
        static object[] Case(ItemName id, Func<Session, object> figure, object expected, bool kept = true) => new object[] { id, figure, expected, kept };

        // Relics of the loot (Treasure, LootRelic): once each, seen at once; consumables are used at once and not kept.
        public static IEnumerable<object[]> Looted() => new[]
        {
            Case(ItemName.LifeRelic, s => (P.MaxLife, P.Life), (120, 70)),
            Case(ItemName.DiscountCard, s => P.ShopPercentPromotion, 15),
            Case(ItemName.DodgeHat, s => Text("DodgeChance"), "15%"),
            Case(ItemName.cacheOeil, s => (Text("CritChance"), Shown("Pendant0")), ("15%", true)),
            Case(ItemName.PotionBag, s => P.Inventory.MaxPotions, 4),
            Case(ItemName.bagMoyen, s => P.Inventory.MaxPotions, 5),
            Case(ItemName.kitCrochettage, s => P.GoldMultiplieur, 20),
            Case(ItemName.enclume, s => P.WeaponEffect, 10),
            Case(ItemName.BanishRelic, s => P.CantPrio, true),
            Case(ItemName.BlindnessRelic, s => P.CantBlind, true),
            Case(ItemName.boussole, s => P.ForceChest, true),
            Case(ItemName.pendentifTrefle, s => (GameManager.Instance.Luck, P.MinLuck, P.DifficultyEnnemi, Shown("Pendant2")), (4, 4, 20, true)),
            Case(ItemName.collierMickey, s => (P.GoldMultiplieur, P.MaxLuck, Shown("Pendant1")), (20, 8, true)),
            Case(ItemName.boursePercee, s => (P.Inventory.MaxPotions, P.PassiveAttaque), (2, 2)),
            Case(ItemName.chapeauBerserk, s => (P.Multiplicateur, P.MaxLife), (2, 50)),
            Case(ItemName.KrabbyPatty, s => P.Life, 70, false),
            Case(ItemName.packPotion, s => P.Inventory.NbPotions, 3, false),
            Case(ItemName.aretePoisson, s => (P.Life, P.PassiveAttaque), (25, 5), false),
            Case(ItemName.bagRandom, s => P.Coin is >= 5 and < 200, true, false),
            Case(ItemName.rewardParot, s => (P.GetCompanion().activeSelf, PlayerPrefs.GetInt("Parrot")), (true, 1), false),
        };

        /// <summary>
        /// Life starts at 50 here, so LifeRelic's (120, 70) is max life and life both raised by 20,
        /// and KrabbyPatty's 70 is the same 20 healed.
        /// </summary>
        [Theory]
        [MemberData(nameof(Looted))]
        public void LootedRelicsActOnce(ItemName id, Func<Session, object> figure, object expected, bool kept)
        {
            using Session s = Run(id, 50);
            // The stats panel is opened first because DodgeChance and CritChance are read from its
            // texts.
            s.Do("click Stats");
            // The figure must already hold right after the relic is added, before any event.
            Assert.Equal(expected, figure(s));
            // A second LootRelic must not apply the relic again.
            Fire(GameEvent.LootRelic, Scene.Treasure);
            // The panel is closed and reopened so its texts are drawn afresh before the second
            // read.
            s.Do("click CloseStats", "click Stats");
            Assert.Equal(expected, figure(s));
            // Consumables are used up on arrival and leave no id in the relic list.
            Assert.Equal(kept, Kept(id));
        }

        // Relics of the fight, the chest and the shop, each on the event the game fires there.
        public static IEnumerable<object[]> OnTheirEvent() => new[]
        {
            // The weapon strikes 15 % harder while the attack lasts.
            Case(ItemName.moustache, s => { Fire(GameEvent.PlayerAttack); return P.Inventory.Weapon.Damage; }, 11),
            Case(ItemName.ThiefHat, s => { P.LastMobAttack = Foe(0); Fire(GameEvent.PlayerAttack, times: 20); return P.Coin > 0; }, true),
            // The crab under a fifth of its life falls when the pirate is struck.
            Case(ItemName.ExecuteRelic, s => { Foe(0).Life = 3; s.Do("drag Sword Pirate", "wait 3"); return FightManager.Instance.Ennemy.Single().name; }, "Pirate(Clone)"),
            // The extra strikes alone wear the crab down.
            Case(ItemName.KrakenTentacle, s =>
            {
                // The crab gets 1000 life so ten rounds of extra strikes cannot kill it and shift
                // the Ennemy list that Foe(0) reads.
                Foe(0).MaxLife = 1000;
                Foe(0).Life = 1000;
                P.LastMobAttack = Foe(0);
                Fire(GameEvent.PlayerAttack, times: 10);
                // Lets the extra strikes land before the crab's life is read.
                s.Do("wait 1");
                return Foe(0).Life < 1000;
            }, true),
            Case(ItemName.poissonPourri, s =>
            {
                // The loop stops once the pirate is no longer the last one struck; the cap of 40
                // keeps it finite if that never happens.
                EnnemyClass pirate = P.LastMobAttack = Foe(1);
                for (int i = 0; i < 40 && P.LastMobAttack == pirate; i++) Fire(GameEvent.PlayerAttack);
                return string.Join(",", FightManager.Instance.Ennemy.Select(e => e.name));
            }, "Crab(Clone),Crabling(Clone)"),
            // The crab's first strike misses, not its second.
            Case(ItemName.SurviveRelic, s =>
            {
                // With dodge at 0, a miss on the first strike can only come from the relic.
                P.Esquive = 0;
                s.Do("drag Sword Pirate", "wait 3");
                int first = P.Life;
                s.Do("drag Sword Pirate", "wait 3");
                return (first, P.Life < 100);
            }, (100, true)),
            // A fifth of the crab's strikes come twice.
            Case(ItemName.dice, s => { P.Esquive = 0; P.LastMobHurtPlayer = Foe(0); Fire(GameEvent.MobAttack, times: 10); return P.Life < 100; }, true),
            Case(ItemName.chapeauBleu, s => { P.IsBlind = true; Fire(GameEvent.MobAttack); return P.IsBlind; }, false),
            // Attack doubled at 30 % life or less (vengeance shown), undone above.
            Case(ItemName.BerserkerRelic, s =>
            {
                // 30 is the threshold itself, so it shows the bound is inclusive.
                P.Life = 30;
                Fire(GameEvent.UpdateLifeBar);
                var low = (P.Multiplicateur, Shown("Vengeance"), Shown("Pendant3"));
                P.Life = 100;
                Fire(GameEvent.UpdateLifeBar);
                return (low, P.Multiplicateur, Shown("Vengeance"));
            }, ((2, true, true), 1, false)),
            // The potion (30 %) heals 10 % more; every enemy's counter goes back one.
            Case(ItemName.ApothecaryRelic, s => { s.Do("drag Sword Pirate", "wait 3"); P.Life = 50; s.Do("click Potion"); return P.Life; }, 90),
            Case(ItemName.SleeperRelic, s =>
            {
                s.Do("drag Sword Pirate", "wait 3");
                // Each enemy's counter after one round, less one, is what the potion must bring it
                // back to.
                int[] turns = FightManager.Instance.Ennemy.Select(e => e.CurrentTurn - 1).ToArray();
                P.Life = 50;
                s.Do("click Potion");
                return turns.SequenceEqual(FightManager.Instance.Ennemy.Select(e => e.CurrentTurn));
            }, true),
            // The opened chest heals 10 %; and gives half the chest's gold again.
            Case(ItemName.BlackbeardRugRelic, s => { P.ForceChest = true; MissionTests.Fight(s); P.Life = 50; s.Do("click Chest", "wait 3"); return P.Life; }, 60),
            Case(ItemName.GoldRelic, s =>
            {
                P.ForceChest = true;
                MissionTests.Fight(s);
                P.Coin = 100;
                s.Do("click Chest", "wait 3", "click TakeGold", "wait 1");
                int gold = SceneKit.Get<int>(TreasureManager.Instance, "m_Golds");
                // Half the chest's gold is rounded down: 31 gold gives 100 + 31 + 15 = 146.
                return P.Coin == 100 + gold + gold / 2;
            }, true),
            // In the shop: prices 20 % lower (the potion is 25); full life.
            Case(ItemName.TradeRelic, s => { GameManager.Instance.ActiveShop(); s.Do("wait 1"); return Session.Find<GameItem>("PotionItem").Price; }, 20),
            Case(ItemName.cleShop, s => { P.Life = 50; GameManager.Instance.ActiveShop(); s.Do("wait 1"); return P.Life; }, 100),
        };

        /// <summary>
        /// The ApothecaryRelic case: potion 30 plus 10 more from 50 gives 90 at max life 100.
        /// BlackbeardRugRelic: 50 + 10 = 60. TradeRelic: 25 less 20 % is 20.
        /// </summary>
        [Theory]
        [MemberData(nameof(OnTheirEvent))]
        public void RelicsActOnTheirEvent(ItemName id, Func<Session, object> figure, object expected, bool kept)
        {
            using Session s = Run(id);
            // Checked before the figure runs, since the figure itself fires the relic.
            Assert.Equal(kept, Kept(id));
            Assert.Equal(expected, figure(s));
        }

        // A saved run brings its weapon back (ReliqueSaveWeapon); a relic taken from the treasure card waits for its own event.
        [Fact]
        public void TheTreasureCardEquipsARelicForItsEvent()
        {
            using Session s = new Session();
            // A saved run's prefs; its Relics list holds the weapon id, which must come back as
            // the current weapon.
            Session.Prefs(("Continu", 1), ("PLife", 100), ("PMaxLife", 100), ("GameLevel", 2), ("Luck", 8));
            PlayerPrefs.SetString("Relics", "fleuret");
            s.Load(3);
            s.Do("wait 3");
            Assert.Equal(ItemName.fleuret, GameManager.Instance.CurrentWeapon.ItemId);
            Assert.Equal(WeaponId.fleuret, P.Inventory.Weapon.WeaponId);

            // Both rarity pools hold only these two relics, so the two cards can only be dice and
            // SurviveRelic, in either order.
            List<Relic> offer = new[] { ItemName.dice, ItemName.SurviveRelic }.Select(RelicManager.instance.GetRelicById).ToList();
            SceneKit.Set(RelicManager.instance, "m_CommonRelic", offer.ToList());
            SceneKit.Set(RelicManager.instance, "m_RareRelic", offer.ToList());
            MissionTests.Fight(s);
            s.Do("click RelicChest", "wait 3", "click TakeGold", "wait 3");
            // The card order is not fixed, so the card holding SurviveRelic is found by its name.
            int life = P.Life, card = Text("Card1Name") == WordingManager.Instance.GetItemWording(ItemName.SurviveRelic).Name ? 1 : 2;
            s.Do("click Confirm" + card, "wait 3");
            Assert.Equal("fleuret,SurviveRelic", PlayerRelicManager.Instance.ToString());
            // SurviveRelic's Dodge has not been used and life is unchanged: taking the relic does
            // not fire its effect.
            Assert.False(PlayerRelicManager.Instance.RelicEffects.OfType<Dodge>().Single().IsUsed);
            Assert.Equal(life, P.Life);
        }
    }
}
