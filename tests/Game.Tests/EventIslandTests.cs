/*
 * Plays each event island of a saved run to its end and checks the gold, potions, life, companion
 * and enemies that result. Island builds that run through TreasureShopTests.Run and tries one seed
 * after another until the drawn EventIsland has the wanted index. Each test then drives the
 * session with host commands such as "click" and "drag" and reads PlayerData and the scene. Left
 * waits for the island to finish and then looks for the way on.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EventIslandTests
    {
        // A saved run at level 3 whose drawn island is the event island of that index (0 heal, 1 toll, 2 parrot, 3 chests).
        static Session Island(int index, int gold = 100, int potions = 1)
        {
            // Seeds are tried from 1 up to 99, and each session that does not match is disposed
            // before the next one opens.
            for (int seed = 1; seed < 100; seed++)
            {
                Session s = TreasureShopTests.Run(seed, 2, gold, 2, potions, 50);
                // The short-circuit means the one-second wait runs only for a matching island, and
                // a null answer from that wait also rejects the seed.
                if (Session.The<EventIsland>()?.IndexEvent == index && s.Do("wait 1") != null) return s;
                s.Dispose();
            }
            throw new Xunit.Sdk.XunitException("no island " + index);
        }

        /// <summary>
        /// The island counts as left when a NextIsland object exists after a twelve-second wait.
        /// </summary>
        static bool Left(Session s) => s.Do("wait 12") != null && Host.Find("NextIsland") != null;

        [Fact]
        public void EachChestOfTheChestIslandGivesGoldAndTheIslandIsLeftWhenTheyAreDone()
        {
            using Session s = Island(3);
            EventIsland island = Session.The<EventIsland>();
            int chests = SceneKit.Get<int>(island, "m_NumberChest");
            // Exactly as many active chest objects must be in the scene as the island's chest
            // count.
            Assert.Equal(chests, EngineHost.SceneObjects().Count(g => g.activeInHierarchy && g.GetComponent<TreasurIslandEvent>() != null));
            for (int i = 1; i <= chests; i++)
            {
                int coin = PlayerData.Instance.Coin;
                s.Do("click IslandChest#" + i);
                Assert.InRange(PlayerData.Instance.Coin - coin, 10, 30);
            }
            int gold = PlayerData.Instance.Coin;
            // Dragging the sword onto a chest after all of them are opened must add no gold.
            s.Do("drag IslandChest Sword");
            Assert.Equal(gold, PlayerData.Instance.Coin);
            Assert.True(Left(s));
        }

        // Heal and toll ask their tax; the parrot takes the potions given, up to its wish (3), or is refused.
        [Theory]
        [InlineData(0, 100, 1, "Heal", 70, 1, "HealDone")]
        [InlineData(0, 29, 1, "Heal", 29, 1, "HealNoGold")]
        [InlineData(1, 100, 1, "Pay", 60, 1, "TollAsk")]
        [InlineData(1, 39, 1, "Pay", 39, 1, "TollNoGold")]
        [InlineData(1, 100, 1, "Fight", 100, 1, "TollFight")]
        [InlineData(2, 100, 1, "Give1", 100, 0, "ParrotThanks")]
        [InlineData(2, 100, 2, "Give2", 200, 0, "ParrotGold")]
        [InlineData(2, 100, 3, "Give3", 100, 0, "ParrotJoins")]
        [InlineData(2, 100, 2, "Refuse", 100, 2, "ParrotRefused")]
        public void GoldAndPotionsDecideWhatEachIslandDoes(int index, int gold, int potions, string choice, int goldAfter, int potionsAfter, string line)
        {
            using Session s = Island(index, gold, potions);
            s.Do("click " + Session.The<EventIsland>().name.Replace("(Clone)", ""));
            // Give buttons appear only on the parrot island, one for each potion held, and the
            // range of 1 to 3 caps them at three.
            Assert.Equal(index == 2 ? potions : 0, Enumerable.Range(1, 3).Count(k => Host.Find("Give" + k) != null));
            s.Do("click " + choice);
            Assert.Equal((goldAfter, potionsAfter), (PlayerData.Instance.Coin, PlayerData.Instance.Inventory.NbPotions));
            Assert.NotNull(Host.Find(line));
            // Life is 100 only after a paid heal (100 gold becomes 70). With 29 gold the heal is
            // refused, and life stays at 50 in every other case.
            Assert.Equal(choice == "Heal" && gold > 30 ? 100 : 50, PlayerData.Instance.Life);
            Assert.Equal(choice == "Give3", PlayerPrefs.HasKey("Parrot") && PlayerData.Instance.GetCompanion().activeSelf);
            // A toll that leaves the gold unchanged means a fight, whether the player chose Fight
            // or was short of gold. In that case the enemies become hittable and the island is not
            // left.
            bool fight = index == 1 && goldAfter == gold;
            Assert.All(GameObject.FindGameObjectsWithTag("Enemy"), e => Assert.Equal(fight, e.GetComponent<Collider2D>().enabled));
            Assert.Equal(!fight, Left(s));
        }

        [Fact]
        public void TooFewPotionsForTheParrotIsARefusal()
        {
            using Session s = Island(2, 100, 1);
            EventIsland parrot = Session.The<EventIsland>();
            // The choice is made by calling the island directly: one potion is offered and two are
            // taken. The expected result is the refusal line, with the potion count and the
            // parrot's wish of 3 both unchanged.
            parrot.ChangeIndexPotion(1);
            parrot.TakeOfPotion(2);
            Assert.Equal((1, 3), (PlayerData.Instance.Inventory.NbPotions, EventManager.Instance.NbPotionForParrot));
            Assert.NotNull(Host.Find("ParrotRefused"));
        }
    }
}
