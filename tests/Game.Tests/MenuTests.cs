/*
 * Drives the main menu through a Session. It checks where Start leads as the intro and continue
 * keys change, and the options panel's music and effects switches with their saved state. It also
 * checks the save reset and the intro's texts. Restart reopens the menu with the PlayerPrefs set
 * so far, which is how each step checks the next launch.
 */
using System.IO;
using Game;
using Menu;
using Play;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartLoadsTheIntroThenTheMissionsThenTheSavedRun()
        {
            using Session s = new Session();
            // Returns the scene that is active two seconds after the click, or null when Do
            // returns null.
            string Start() => s.Do("click Start", "wait 2") != null ? EngineHost.ActiveScene : null;
            Assert.Equal("Intro", Start());
            // The first start writes Sound and FxSound as 1.
            Assert.Equal((1, 1), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("FxSound")));
            PlayerPrefs.SetInt("intro", 1);
            s.Restart();
            // Once the intro has been seen, Start goes to MenuMissions; with Continu also set, it
            // goes straight to Map2.
            Assert.Equal("MenuMissions", Start());
            PlayerPrefs.SetInt("Continu", 1);
            s.Restart();
            Assert.Equal("Map2", Start());
        }

        [Fact]
        public void OptionsSwitchMusicAndEffectsAndTheNextStartKeepsThem()
        {
            using Session s = new Session();
            MainMenu menu = Session.The<MainMenu>();
            // MainMenu is looked up on every call, so after Restart the volume is read from the
            // new menu's mixer, not from the one captured above.
            float Volume(string name) { SceneKit.Get<AudioMixer>(Session.The<MainMenu>(), "m_audioMix").GetFloat(name, out float v); return v; }
            // The On buttons are the ones shown while a sound is on, so clicking them turns music
            // and effects off, down to -80.
            s.Do("click Options", "click MusicOn", "click EffectsOn");
            Assert.False(AppData.Instance.IsSound || AppData.Instance.IsFxSound);
            Assert.Equal((-80f, -80f, -80f), (Volume("fight"), Volume("map"), Volume("fx")));
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("FxSound")));
            // Turning music back on restores -11 on the fight and map groups, while effects stay
            // off.
            s.Do("click MusicOff", "click Close");
            Assert.Equal((-11f, -11f), (Volume("fight"), Volume("map")));
            Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
            s.Do("click Options", "click Options");
            // Each open and each close adds one trigger, so two opens and two closes give on, off,
            // on, off.
            Assert.Equal(new[] { "on", "off", "on", "off" }, SceneKit.Get<Animator>(menu, "m_OptionAnimator").Triggers);
            Assert.Null(Host.Find("OptionPanel"));

            s.Restart();
            s.Do("click Options");
            // After the restart, the panel shows the saved state: music on, effects off, and the
            // fx group still at -80.
            Assert.NotNull(Host.Find("MusicOn"));
            Assert.NotNull(Host.Find("EffectsOff"));
            Assert.Null(Host.Find("EffectsOn"));
            Assert.Equal(-80f, Volume("fx"));

            // The game plays through the same mixer: its effects stay off.
            PlayerPrefs.SetInt("intro", 1);
            // The in-game AudioManager's mixer also reports -80 for fx.
            s.Do("click Start", "wait 2", "click Play", "wait 3");
            SceneKit.Get<AudioMixer>(AudioManager.instance, "m_audioMix").GetFloat("fx", out float fx);
            Assert.Equal(-80f, fx);
        }

        [Fact]
        public void ResetClearsTheSaveEvenTwiceAndReviewIntroReplaysIt()
        {
            using Session s = new Session();
            string dat = Path.Combine(s.Dir, "Mission.dat");
            File.WriteAllText(dat, "");
            PlayerPrefs.SetInt("Continu", 1);
            PlayerPrefs.SetString("Relics", "LifeRelic");
            PlayerPrefs.SetInt("Tutorial", 1);
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Options", "click Reset", "click Yes");
            // The default of -1 shows that reset keeps Continu as a key set to 0 rather than
            // deleting it.
            Assert.Equal(0, PlayerPrefs.GetInt("Continu", -1));
            Assert.False(PlayerPrefs.HasKey("Relics") || PlayerPrefs.HasKey("Tutorial") || PlayerPrefs.HasKey("intro"));
            Assert.False(File.Exists(dat));
            // A second reset, with the file already gone, must throw nothing.
            s.Do("click Reset", "click Yes");
            Assert.Empty(EngineHost.Exceptions);

            PlayerPrefs.SetInt("intro", 1);
            // The intro replay button makes Start open the Intro, even though intro was just set
            // to 1.
            s.Do("click ReviewIntro", "click Close", "click Start", "wait 2");
            Assert.Equal("Intro", EngineHost.ActiveScene);
        }

        [Fact]
        public void TheIntroShowsItsTextsThenOpensTheGame()
        {
            using Session s = new Session();
            s.Do("click Start", "wait 2");
            // Labels Intro1 to Intro6 each hold the word of WordingId.Intro1 plus the label's
            // offset.
            for (int i = 0; i < 6; i++)
                Assert.Equal(WordingManager.Instance.GetWord(WordingId.Intro1 + i), Session.Find<Text>("Intro" + (i + 1)).text);
            // The intro key is written only when the intro ends and opens Map2, twelve seconds
            // later.
            Assert.False(PlayerPrefs.HasKey("intro"));
            s.Do("wait 12");
            Assert.Equal("Map2", EngineHost.ActiveScene);
            Assert.Equal(1, PlayerPrefs.GetInt("intro"));
        }
    }
}
