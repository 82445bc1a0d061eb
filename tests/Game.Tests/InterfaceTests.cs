/*
 * Checks what the player sees and hears in a run: the first game's tutorial steps, the stats
 * card's crit and dodge figures, the fight's fades, mixer volumes, camera shake, sounds and
 * floating numbers, and the debug keys that end a table, swap weapons and wipe the save. Saved and
 * Text come from GameOverBossTests by a static using, so two tests start from a continued save.
 * The tutorial and feedback tests instead call Load(3) on a fresh Session.
 */
using System.IO;
using System.Linq;
using ActionPoint;
using Cinemachine;
using Fight;
using Item;
using Play;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using VideoCamera;
using Xunit;
using static Game.Tests.GameOverBossTests;

namespace Game.Tests
{
    public class InterfaceTests
    {
        [Fact]
        public void TheFirstGameTeachesTheDragThenThePanelsStepsAndClosingItFreesTheEnemies()
        {
            using Session s = new Session();
            s.Load(3);
            // The hint is clicked and the sword dragged onto Level while the tutorial is on.
            s.Do("wait 2", "click Hint", "drag Sword Level");
            Assert.True(SimpleTutorial.instance.Tutorial);
            Assert.NotNull(Host.Find("Hint1"));
            s.Do("click Isle1");
            Collider2D crab = Session.Find<Collider2D>("Crab");
            // The crab's collider stays off during the tutorial, so the enemies cannot be targeted
            // yet.
            Assert.False(crab.enabled);
            s.Do("drag TutoDrag Dummy1", "click TutoOk2");
            Assert.False(SimpleTutorial.instance.Tutorial);
            Assert.NotNull(Host.Find("Hint2"));
            // The gem count is taken before the panel's steps, so the +2 below is measured from
            // it.
            int gems = PAManager.Instance.GetActionPoint;
            s.Do("click TutoOk3", "click TutoOk4", "click TutoOk5");
            // Steps three to five add two action points, and the number of Gem1 to Gem5 objects
            // shown equals MaxPa.
            Assert.Equal((gems + 2, PAManager.Instance.MaxPa), (PAManager.Instance.GetActionPoint, Enumerable.Range(1, 5).Count(i => Host.Find("Gem" + i) != null)));
            Assert.NotNull(Host.Find("TutoStep6"));
            s.Do("click TutoClose");
            // Closing the panel saves Tutorial as 1 and turns the crab's collider back on.
            Assert.Equal((1, true), (PlayerPrefs.GetInt("Tutorial"), crab.enabled));

            s.Restart();
            s.Load(3);
            s.Do("wait 2", "click Isle1");
            // With Tutorial saved, a second start on Isle1 shows neither the first hint nor the
            // panel; ?? lets one null check cover both.
            Assert.Null(Host.Find("Hint1") ?? Host.Find("TutoPanel"));
        }

        [Fact]
        public void TheStatsCardShowsCritAndDodgeAndTheInventoryFollowsAWeaponBought()
        {
            using Session s = Saved(1, "cacheOeil,DodgeHat", gold: 900);
            s.Do("click Stats", "click Help");
            // Both relics give 15%, and a bar's fill is the chance over 100, so 15% gives 0.15.
            Assert.Equal(("15%", "15%", 0.15f), (Text("CritChance"), Text("DodgeChance"), Session.Find<Image>("DodgeBar").fillAmount));
            Assert.NotNull(Host.Find("StatsHelp"));
            Assert.Equal("Eye Patch\nFeathered Hat", Text("RelicList"));
            s.Do("click CloseStats");
            // The island is cleared so that its chest leads on to the shop.
            MissionTests.Fight(s);
            s.Do("click Chest", "wait 3", "click TakeGold", "wait 3", "click GoShop", "wait 3", "click Item2", "click Buy", "click Stats");
            Weapon weapon = PlayerData.Instance.Inventory.Weapon;
            Assert.Equal("Eye Patch\nFeathered Hat\n" + weapon.GetComponent<GameItem>().NameItem, Text("RelicList"));
            // Crit is the relics' 15 plus the bought weapon's WeaponCritic; a weapon with 5 would
            // show "20%".
            Assert.Equal(15 + weapon.WeaponCritic + "%", Text("CritChance"));
            // Both chances are forced to 150, and reopening the card must show them capped at
            // "100%" with a full bar.
            PlayerData.Instance.Crit = PlayerData.Instance.Esquive = 150;
            s.Do("click CloseStats", "click Stats");
            Assert.Equal(("100%", "100%", 1f), (Text("CritChance"), Text("DodgeChance"), Session.Find<Image>("CritBar").fillAmount));
        }

        [Fact]
        public void FightFeedbackFadesMixesShakesSoundsAndFloatsTheNumbers()
        {
            using Session s = new Session();
            s.Load(3);
            Animator fade = SceneKit.Get<Animator>(FeedBackManager.Instance, "m_FadeAnimator");
            AudioMixer mixer = SceneKit.Get<AudioMixer>(AudioManager.instance, "m_audioMix");
            // GetFloat returns false for an unknown name, which this turns into 0.
            float Volume(string name) => mixer.GetFloat(name, out float v) ? v : 0f;
            s.Do("wait 1");
            // One second in, the map volume lies between -79 and -1, partway through its fade.
            Assert.InRange(Volume("map"), -79f, -1f);
            s.Do("wait 5");
            // The fade animator must receive fadeIn, then fadeOut, in that order.
            Assert.Equal(new[] { "fadeIn", "fadeOut" }, fade.Triggers);
            Assert.InRange(Volume("map"), -80f, -79f);
            Assert.InRange(Volume("fight"), -5.2f, -4.8f); // from the menu's -11 (one mixer) to about -5
            Assert.Equal((1, 0), (Session.Find<CinemachineVirtualCamera>("FightVCam").Priority, Session.Find<CinemachineVirtualCamera>("ShopVCam").Priority));

            CinemachineBasicMultiChannelPerlin noise = Session.Find<CinemachineVirtualCamera>("DefaultCam").GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            int life = Session.Find<Ennemy.EnnemyClass>("Crab").Life;
            s.Do("drag Sword Crab");
            // The blow shakes the default camera at amplitude 2 and frequency 0.5, and half a
            // second later both are back to 0.
            Assert.Equal((2f, 0.5f), (noise.m_AmplitudeGain, noise.m_FrequencyGain));
            // The floating number is the crab's lost life with a minus sign; 12 points lost would
            // read "-12".
            Assert.Equal("-" + (life - Session.Find<Ennemy.EnnemyClass>("Crab").Life), Text("Hit"));
            s.Do("wait 0.5");
            Assert.Equal((0f, 0f), (noise.m_AmplitudeGain, noise.m_FrequencyGain));
            Assert.Equal("sonattack", Session.Find<AudioSource>("Hero").LastPlayed.name);
            s.Do("wait 3", "drag Sword Pirate", "wait 3", "click AttackBuff");
            // The attack buff plays fx1 on the manager's source, and by then the earlier Hit text
            // is gone.
            Assert.Equal("fx1", SceneKit.Get<AudioSource>(AudioManager.instance, "m_AudioSource").clip.name);
            Assert.Null(Host.Find("Hit"));
            int before = PlayerData.Instance.Life;
            s.Do("click Potion");
            // The potion's heal shows with a plus sign, and its effect object appears.
            Assert.Equal("+" + (PlayerData.Instance.Life - before), Text("Hit"));
            Assert.NotNull(Host.Find("HealFx"));
            // The gold bar (an event island's gold): its clip plays and the gold shown follows.
            PlayerData.Instance.Coin += 40;
            // The gold bar is played directly after 40 coins are added, as an event island would
            // give them.
            FeedBackManager.Instance.PlayGoldBar();
            // Triggers[^1] is the last trigger, which must be changeValue, and the Gold label must
            // show the new total.
            Assert.Equal(("changeValue", PlayerData.Instance.Coin.ToString()), (SceneKit.Get<Animator>(FeedBackManager.Instance, "m_GoldBarAnim").Triggers[^1], Text("Gold")));
        }

        [Fact]
        public void DebugKeysEndTheTableLoadTheSavedWeaponsAndResetTheSave()
        {
            using Session s = Saved(1, "DodgeHat", damage: 0);
            s.Do("key N", "wait 3");
            // Key N empties the fight's enemy list and leaves no active object tagged Enemy.
            Assert.Empty(FightManager.Instance.Ennemy);
            Assert.DoesNotContain(EngineHost.SceneObjects(), g => g.activeInHierarchy && g.tag == "Enemy");
            s.Do("key P");
            // Key P equips normalSword1; key M equips bloodSword, which joins the relic string
            // after DodgeHat.
            Assert.Equal(ItemName.normalSword1, PlayerData.Instance.Inventory.Weapon.GetComponent<GameItem>().ItemId);
            s.Do("key M");
            Assert.Equal(ItemName.bloodSword, PlayerData.Instance.Inventory.Weapon.GetComponent<GameItem>().ItemId);
            Assert.Equal("DodgeHat,bloodSword", Player.PlayerRelicManager.Instance.ToString());
            string missions = Path.Combine(s.Dir, "Mission.dat");
            Assert.True(File.Exists(missions));
            // Key R deletes the mission file and all five listed keys.
            s.Do("key R");
            Assert.False(File.Exists(missions));
            Assert.DoesNotContain(new[] { "Continu", "Relics", "Tutorial", "intro", "Sound" }, PlayerPrefs.HasKey);
        }
    }
}
