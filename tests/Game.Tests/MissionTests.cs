#pragma warning disable SYSLIB0011
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Game;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MissionTests
    {
        /// <summary>
        /// The mission file sits in the session's Dir, so each session has its own board.
        /// </summary>
        static string Dat(Session s) => Path.Combine(s.Dir, "Mission.dat");

        static void Write(Session s, object data)
        {
            using FileStream file = File.Create(Dat(s));
            // Any object graph can be written, which lets one test plant a Hashtable in place of
            // the list the game expects.
            new BinaryFormatter().Serialize(file, data);
        }

        /// <summary>
        /// The arguments are reordered for the SaveMission constructor: value, goal, done flag,
        /// then type.
        /// </summary>
        static SaveMission M(MissionType type, int value, int goal, bool done = false) => new SaveMission(value, goal, done, type);

        static List<SaveMission> Saved(Session s) => MissionManager.instance.Load(Dat(s));

        /// <summary>
        /// Reads the component on the live mission object rather than the saved entry, so it shows
        /// progress before any save.
        /// </summary>
        static AMission Slot(int i) => MissionManager.instance.GameMission[i].GetComponent<AMission>();

        // Attacks the first enemy standing until none is left.
        internal static void Fight(Session s)
        {
            GameObject enemy;
            // Up to thirty rounds. Each takes the first active object tagged Enemy and strips
            // "(Clone)" from its name for the drag, so Crab(Clone) gives "drag Sword Crab".
            for (int i = 0; i < 30 && (enemy = EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == "Enemy")) != null; i++)
                s.Do("drag Sword " + enemy.name.Replace("(Clone)", ""), "wait 3");
        }

        static string Text(string name) => Session.Find<Text>(name)?.text;

        // From the menu (intro seen) to the missions menu, as a returning player.
        static Session ToMissions(int seed = 1)
        {
            // The seed is handed to the Session; the reload test restarts with 9 to show that a
            // saved board wins over a new draw.
            Session s = new Session(seed);
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Start", "wait 2");
            return s;
        }

        [Fact]
        public void FiveMissionsAreGeneratedShownSavedAndReloaded()
        {
            using Session s = ToMissions();
            Assert.Equal("MenuMissions", EngineHost.ActiveScene);
            MissionType[] common = { MissionType.TuerCrabe, MissionType.TuerPirate, MissionType.QusePotions, MissionType.Qcrit, MissionType.Qesquive };
            MissionType[] hard = { MissionType.Qboost150, MissionType.Qmiss, MissionType.Qdmg2500, MissionType.QkingC };
            List<SaveMission> saved = Saved(s);
            // The board holds five missions: two from the common list, two from neither list, and
            // the last from the hard list.
            Assert.Equal(5, saved.Count);
            Assert.All(saved.Take(2), m => Assert.Contains(m.TypeMission, common));
            Assert.All(saved.Skip(2).Take(2), m => Assert.DoesNotContain(m.TypeMission, common.Concat(hard)));
            Assert.Contains(saved[4].TypeMission, hard);
            AMission first = Slot(0);
            Assert.Equal(WordingManager.Instance.GetWord(first.Description), Text("Mission1"));
            Assert.Equal(WordingManager.Instance.GetWord(first.RewardDescription), Text("Reward1"));
            // A fresh mission reads 0 out of its goal, and Done1 is hidden.
            Assert.Equal("0/" + first.InitValue, Text("Count1"));
            Assert.Null(Host.Find("Done1"));

            // Progress made in a run comes back on the next start, whatever the draw.
            saved[0].CurrentValue = saved[0].InitValue;
            saved[0].Succes = true;
            saved[1].CurrentValue = 2;
            MissionManager.instance.Save(Dat(s), saved);
            // A restart with seed 9 must show the saved types in the same order, not a new draw.
            s.Restart(9);
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Start", "wait 2");
            Assert.Equal(saved.Select(m => m.TypeMission), MissionManager.instance.GameMission.Select(m => m.GetComponent<AMission>().AMissionType));
            Assert.Equal(saved[0].InitValue + "/" + saved[0].InitValue, Text("Count1"));
            Assert.NotNull(Host.Find("Done1"));
            Assert.NotNull(Host.Find("Claim1"));
            Assert.Equal("2/" + saved[1].InitValue, Text("Count2"));
            // The bar fills by progress over goal, compared to three decimal places; with a goal
            // of 5, a value of 2 gives 0.4.
            Assert.Equal(2f / saved[1].InitValue, Session.Find<Image>("Bar2").fillAmount, 3);
        }

        [Fact]
        public void AMissionFileOfAnotherTypeIsRefused()
        {
            using Session s = new Session();
            // A Hashtable is not the list of SaveMission the loader reads, so loading throws a
            // SerializationException and the board stays empty.
            Write(s, new Hashtable { ["TuerCrabe"] = 5 });
            s.Load(2);
            Assert.Contains(EngineHost.Exceptions, e => e is SerializationException);
            Assert.Empty(MissionManager.instance.GameMission);
        }

        [Fact]
        public void ASavedTypeMissingFromItsTierGetsANewMissionAndTheOthersKeepTheirSlots()
        {
            using Session s = new Session();
            // Qdmg100 is written in slot 0, where the first test only finds common types, and
            // again in slot 2. Slot 1's pirate mission, at 2 of 5, must keep its place and text.
            Write(s, new List<SaveMission> { M(MissionType.Qdmg100, 0, 100), M(MissionType.TuerPirate, 2, 5), M(MissionType.Qdmg100, 0, 100),
                M(MissionType.Qshield20, 0, 20), M(MissionType.Qmiss, 0, 15) });
            s.Load(2);
            s.Do("wait 1");
            Assert.Equal(5, MissionManager.instance.GameMission.Count);
            Assert.Equal("2/5", Text("Count2"));
            Assert.Equal(WordingManager.Instance.GetWord(WordingId.DPirate), Text("Mission2"));
        }

        [Fact]
        public void RewardsResetAreNotSavedAgainByTheNextClaim()
        {
            using Session s = new Session();
            Write(s, new List<SaveMission> { M(MissionType.TuerCrabe, 5, 5, true), M(MissionType.TuerPirate, 5, 5, true), M(MissionType.Qdmg100, 0, 100),
                M(MissionType.Qshield20, 0, 20), M(MissionType.Qmiss, 0, 15) });
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Start", "wait 2", "click Claim1", "wait 1");
            // ResetRelic runs between the two claims, and the Reward key must then hold only the
            // second claim's reward.
            MissionManager.instance.ResetRelic();
            s.Do("click Claim2", "wait 1");
            Assert.Equal("rewardLife50", PlayerPrefs.GetString("Reward"));
        }

        [Fact]
        public void AClaimedRewardIsEquippedAtTheNextRunOnly()
        {
            using Session s = new Session();
            Write(s, new List<SaveMission> { M(MissionType.TuerCrabe, 5, 5, true), M(MissionType.TuerPirate, 0, 5), M(MissionType.Qdmg100, 0, 100),
                M(MissionType.Qshield20, 0, 20), M(MissionType.Qmiss, 0, 15) });
            PlayerPrefs.SetInt("intro", 1);
            // Claiming slot 0's finished crab mission stores rewardGold150 and replaces it with a
            // new, unfinished mission.
            s.Do("click Start", "wait 2", "click Claim1", "wait 1");
            Assert.Equal("rewardGold150", PlayerPrefs.GetString("Reward"));
            Assert.False(Saved(s)[0].Succes);
            Assert.Null(Host.Find("Done1"));
            Assert.Equal(WordingManager.Instance.GetWord(Slot(0).Description), Text("Mission1"));
            // Quest1's bar takes the same color as Bar2, whose mission is still in progress.
            Assert.Equal(Session.Find<Image>("Bar2").color, SceneKit.Get<Image>(Session.Find<QuestUI>("Quest1"), "m_Bar").color);

            s.Do("click Play", "wait 3");
            Assert.Equal("Map2", EngineHost.ActiveScene);
            // Play spends the stored reward: the run starts with 150 gold, and the Reward key is
            // deleted.
            Assert.Equal(150, PlayerData.Instance.Coin);
            Assert.False(PlayerPrefs.HasKey("Reward"));

            // The pirates are beaten in this run; after the game over, the new reward alone comes with the next run.
            Slot(1).Succes = true;
            s.Do("click Stats", "click Abandon", "wait 8", "click Retry", "wait 3", "click Claim2", "wait 1");
            Assert.Equal("rewardLife50", PlayerPrefs.GetString("Reward"));
            s.Do("click Play", "wait 3");
            // The next run gets only the life reward, with max life 150 and no gold, so the
            // earlier gold reward is not given twice.
            Assert.Equal(150, PlayerData.Instance.MaxLife);
            Assert.Equal(0, PlayerData.Instance.Coin);
        }

        [Fact]
        public void FightEventsMakeMissionsProgressAndTheSuccessIsSaved()
        {
            using Session s = new Session();
            Write(s, new List<SaveMission> { M(MissionType.TuerCrabe, 4, 5), M(MissionType.QusePotions, 0, 3), M(MissionType.Qdmg100, 0, 100),
                M(MissionType.Qlife200, 0, 2), M(MissionType.QkingC, 0, 0) });
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Start", "wait 2", "click Play", "wait 3");
            // Just after the run starts, the timer reads between 590 and 600.
            Assert.InRange(Timer.instance.GetTime(), 590f, 600f);
            // Killing the crab takes TuerCrabe from 4 to its goal of 5.
            Fight(s);
            Assert.True(Slot(0).Succes);
            // A further crab death leaves the value at 5, so progress stops at the goal.
            MissionManager.instance.ActiveMission(GameEvent.MobDeath, Scene.Fight, StatID.crabe);
            Assert.Equal(5, Slot(0).ValueMission);
            Assert.Contains(WordingManager.Instance.GetWord(WordingId.QueteCrabe), SceneKit.Get<Text>(Interface.InterfaceManager.Instance, "m_QuestText").text);
            // The damage mission has moved but has not reached 100, while the Qlife200 mission in
            // slot 3 is done.
            Assert.InRange(Slot(2).ValueMission, 1, 99);
            Assert.True(Slot(3).Succes);
            // One potion moves the potion mission to 1 of 3.
            s.Do("click Potion");
            Assert.Equal(1, Slot(1).ValueMission);

            // Moving on to the next island saves the board, so the file holds the success, the
            // potion count and the damage value.
            s.Do("click Chest", "wait 3", "click TakeGold", "wait 3", "click NextIsland", "wait 3");
            List<SaveMission> saved = Saved(s);
            Assert.True(saved[0].Succes);
            Assert.Equal(1, saved[1].CurrentValue);
            Assert.Equal(Slot(2).ValueMission, saved[2].CurrentValue);
        }

        [Fact]
        public void TheKingCrabCountsOnlyBeforeTheTimeRunsOut()
        {
            using Session s = new Session();
            Write(s, new List<SaveMission> { M(MissionType.TuerCrabe, 0, 5), M(MissionType.TuerPirate, 0, 5), M(MissionType.Qdmg100, 0, 100),
                M(MissionType.Qshield20, 0, 20), M(MissionType.QkingC, 0, 0) });
            s.Load(3);
            // 601 seconds runs past the timer's 600, so the King Crab death below does not count.
            s.Do("wait 601");
            MissionManager.instance.ActiveMission(GameEvent.MobDeath, Scene.Fight, StatID.roiCrabe);
            Assert.False(Slot(4).Succes);
            // After a Fight Enter event, the same death completes the mission.
            MissionManager.instance.ActiveMissionGen(GameEvent.Enter, Scene.Fight);
            MissionManager.instance.ActiveMission(GameEvent.MobDeath, Scene.Fight, StatID.roiCrabe);
            Assert.True(Slot(4).Succes);
        }
    }
}
