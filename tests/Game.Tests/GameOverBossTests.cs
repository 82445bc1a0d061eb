/*
 * Plays saved runs end to end through a Session. Saved writes the run's keys into PlayerPrefs and
 * continues from the menu's Start, and Text reads a UI label by object name. The tests steer
 * fights with drag and click commands. They check the game over, the replay relic list, and the
 * rewards and scene changes after the bosses of save levels 3, 7, 11 and 15. Each Session is
 * disposed by its using declaration, and PlayerPrefs set before Restart are read by the next
 * start.
 */
using System.IO;
using ActionPoint;
using Fight;
using Interfaces.Inventory;
using Item;
using Play;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GameOverBossTests
    {
        // A saved run at that level, continued from the menu's Start (the sword's passive damage set by the save).
        internal static Session Saved(int level, string relics = "", int damage = 200, int life = 100, int gold = 100)
        {
            Session s = new Session();
            // IndexCarte is level / 4 in integer division, so levels 1 and 3 give 0, 7 gives 1, 11
            // gives 2 and 15 gives 3.
            Session.Prefs(("intro", 1), ("Continu", 1), ("Tutorial", 1), ("PLife", life), ("PMaxLife", 100),
                ("PFixedDegat", damage), ("Gold", gold), ("Potion", 2), ("GameLevel", level), ("IndexCarte", level / 4), ("Luck", 2));
            PlayerPrefs.SetString("tuto", "MadeTuto");
            PlayerPrefs.SetString("Relics", relics);
            // The three-second wait lets the continued run load before the caller's first command.
            s.Do("click Start", "wait 3");
            return s;
        }

        /// <summary>
        /// The null-conditional returns null when no Text of that name exists, which the replay
        /// test uses for a list that does not open.
        /// </summary>
        internal static string Text(string name) => Session.Find<Text>(name)?.text;

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GameOverKeepsAFifthOfTheGoldAndTheRelicsAndRetryStartsARunThatShowsThem(bool abandon)
        {
            using Session s = Saved(1, "cacheOeil,DodgeHat", 0, 1, 900);
            // A weapon key is planted so the game over can be seen deleting it.
            PlayerPrefs.SetInt("Weapon", 3);
            // Deleting the mission file first lets the File.Exists check below show that the game
            // over writes it again.
            File.Delete(Path.Combine(s.Dir, "Mission.dat"));
            if (abandon) s.Do("click Stats", "click Abandon");
            // With life 1 and the save's damage 0, the run ends under the crab's blows. The loop
            // stops once Continu leaves 1, so after an abandon it makes no move, and it gives up
            // after four rounds.
            for (int i = 0; i < 4 && PlayerPrefs.GetInt("Continu") == 1; i++) s.Do("drag Sword Crab", "wait 3");
            // Of 900 gold, a fifth is kept: 900 / 5 = 180. Both potions are lost, and time runs at
            // 0.3 on the game over screen.
            Assert.Equal((180, 0, 0.3f), (PlayerData.Instance.Coin, PlayerData.Instance.Inventory.NbPotions, Time.timeScale));
            Assert.Equal(("cacheOeil,DodgeHat", 0, false), (PlayerPrefs.GetString("Relics"), PlayerPrefs.GetInt("Continu"), PlayerPrefs.HasKey("Weapon")));
            Assert.True(File.Exists(Path.Combine(s.Dir, "Mission.dat")));
            // Retry, five seconds later, must bring time back to 1 before the missions menu's Play
            // starts the next run.
            s.Do("wait 5", "click Retry");
            Assert.Equal(1f, Time.timeScale);
            s.Do("wait 1", "click Play", "wait 3");
            Assert.Equal("Map2", EngineHost.ActiveScene);
            // The private flag is read by name to confirm the inventory opened in replay mode.
            Assert.True(SceneKit.Get<bool>(InventoryUI.Instance, "m_IsReplayMode"));
            Assert.Equal("Eye Patch\nFeathered Hat", Text("RelicList"));
        }

        // The replay list leaves out the mission rewards; with nothing left it does not open.
        [Theory]
        [InlineData("rewardGold150,DodgeHat", "Feathered Hat")]
        [InlineData("rewardGold150", null)]
        public void ReplayRelicsLeaveOutTheMissionRewards(string relics, string shown)
        {
            using Session s = new Session();
            PlayerPrefs.SetInt("intro", 1);
            PlayerPrefs.SetString("Relics", relics);
            s.Do("click Start", "wait 2");
            // The reward relic is added to the mission manager's reward list after the menu loads
            // and before Play, so the replay list has a mission reward to leave out.
            MissionManager.instance.RelicReward().Add(RelicManager.instance.GetRelicById(ItemName.rewardGold150).gameObject);
            s.Do("click Play", "wait 3");
            Assert.Equal(shown, Text("RelicList"));
        }

        // After the boss's chest the map's next step shows, whether the player sails on or goes to the shop.
        [Theory]
        [InlineData("NextIsland")]
        [InlineData("GoShop")]
        public void TheFirstBossWinsAGemAndACardThenTheNextIslandShowsTheMapsNextStep(string choice)
        {
            using Session s = Saved(3);
            // Level 3's save puts a boss on the island and plays song3.
            Assert.True(TreasureManager.Instance.Boss);
            Assert.Equal("song3", SceneKit.Get<AudioSource[]>(AudioManager.instance, "m_song")[0].clip.name);
            s.Do("drag Sword KingCrab", "wait 4");
            // Beating the King Crab raises the maximum action points to 3 and adds a third gem
            // slot.
            Assert.Equal((3, true), (PAManager.Instance.MaxPa, Host.Find("GemSlot3") != null));
            Assert.NotNull(Host.Find("ZoneAttack"));
            Assert.NotNull(Host.Find("BossChest"));
            Assert.InRange(PlayerData.Instance.PlayerRenderer.position.x, 70f, 80f);
            // Relic1 is clicked twice, then the choice under test; the final wait covers the move
            // on the map.
            s.Do("click BossChest", "wait 2", "click TakeGold", "wait 2", "click Relic1", "click Relic1", "wait 3", "click " + choice, "wait 5");
            // Either choice leaves the map on index 1 with the boss flag cleared, and only Isle2
            // can be clicked.
            Assert.Equal((1, false), (CarteManager.instance.GetIndexMap(), TreasureManager.Instance.Boss));
            Assert.Equal((false, true), (Session.Find<Button>("Isle1").interactable, Session.Find<Button>("Isle2").interactable));
        }

        // The Tiki stays on its island and the run sails on: its gem and the next step's song, as a Continue of the save rebuilds them.
        [Fact]
        public void AfterTheTikiLivePlayAndAContinueHaveTheSameGemsAndSong()
        {
            using Session s = Saved(7);
            // Up to four blows, stopping as soon as no object named Tiki remains.
            for (int i = 0; i < 4 && Host.Find("Tiki") != null; i++) s.Do("drag Sword Tiki", "wait 3");
            s.Do("wait 5");
            (int, string) Step() => (PAManager.Instance.MaxPa, SceneKit.Get<AudioSource[]>(AudioManager.instance, "m_song")[0].clip.name);
            // The level 7 save, with IndexCarte 1, moves on to level 8 and IndexCarte 2.
            Assert.Equal((2, 8), (PlayerPrefs.GetInt("IndexCarte"), PlayerPrefs.GetInt("GameLevel")));
            Assert.Equal((4, "song1"), Step());
            // The restarted session continues the same save, so Step must read the same four
            // action points and song1.
            s.Restart();
            s.Do("click Start", "wait 3");
            Assert.Equal((4, "song1"), Step());
        }

        [Fact]
        public void TheKrakenTakesBlowsOnlyOnceBothTentaclesAreDead()
        {
            using Session s = Saved(11);
            // Unity's bool conversion of a component turns false once it is destroyed; the loop
            // and Assert.False below use this as the kill check.
            Ennemy.EnnemyClass kraken = Session.Find<Ennemy.EnnemyClass>("Kraken");
            int life = kraken.Life;
            s.Do("drag Sword Tentacle", "wait 3", "drag Sword Kraken", "wait 3");
            // While Tentacle2 is alive, the blow leaves the Kraken's life unchanged.
            Assert.Equal(life, kraken.Life);
            s.Do("drag Sword Tentacle2", "wait 3");
            for (int i = 0; i < 4 && kraken; i++) s.Do("drag Sword Kraken", "wait 3");
            Assert.False(kraken);
            // The Kraken's death raises the maximum action points to 5.
            Assert.Equal(5, PAManager.Instance.MaxPa);
            Assert.NotNull(Host.Find("BossChest"));
        }

        [Fact]
        public void TheLastGuardiansDeathLoadsTheWinSceneWhoseEndReturnsToTheMenu()
        {
            using Session s = Saved(15);
            // The level 15 save starts with DontMoove set on the fight.
            Assert.True(FightManager.Instance.DontMoove);
            // Up to five blows, stopping once the scene is no longer Map2.
            for (int i = 0; i < 5 && EngineHost.ActiveScene == "Map2"; i++) s.Do("drag Sword Ghost", "wait 3");
            Assert.Equal("Win", EngineHost.ActiveScene);
            // Winning clears Continu to 0, and the Win scene hands back to Menu within ten
            // seconds.
            Assert.Equal(0, PlayerPrefs.GetInt("Continu"));
            s.Do("wait 10");
            Assert.Equal("Menu", EngineHost.ActiveScene);
        }
    }
}
