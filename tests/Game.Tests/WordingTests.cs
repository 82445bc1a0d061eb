/*
 * Checks that the first launch takes its language from the system, from the menu title through the
 * intro into Map2. Also checks that setting GameManager.Language switches words, item names and
 * dialogues on the WordingManager already held.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WordingTests
    {
        [Fact]
        public void TheMenuTheIntroAndTheGameSpeakTheSystemsLanguage()
        {
            SystemLanguage system = Application.systemLanguage;
            // The language is set before the Session exists so the host starts in French. The
            // finally block restores it because tests run one at a time and share this static
            // value.
            Application.systemLanguage = SystemLanguage.French;
            try
            {
                using Session s = new Session();
                Assert.Equal("Un roguelike de pirates", Session.Find<Text>("Title").text);
                s.Do("click Start", "wait 2");
                Assert.Equal("Il y a longtemps, les pirates régnaient sur les mers.", Session.Find<Text>("Intro1").text);
                // Thirteen seconds lets the intro finish and hand over to Map2.
                s.Do("wait 13");
                Assert.Equal(("Map2", "Chasseur de crabes"), (EngineHost.ActiveScene, WordingManager.Instance.GetWord(WordingId.QueteCrabe)));
            }
            finally
            {
                Application.systemLanguage = system;
            }
        }

        [Fact]
        public void TheGamesLanguageSwitchReloadsWordsItemsAndDialogues()
        {
            using Session s = new Session();
            s.Load(3);
            WordingManager w = WordingManager.Instance;
            string[] Read() => new[] { w.GetWord(WordingId.QueteCrabe), w.GetItemWording(ItemName.LifeRelic).Name, w.GetDialogue(DialogueType.Shop, DialogueId.S1).Messages[0] };
            Assert.Equal(new[] { "Crab hunter", "Heart of the Sea", "Welcome aboard my shop, sailor!" }, Read());
            // w was taken before the switch, so the same instance must now answer in French
            // without a reload.
            GameManager.Instance.Language = Language.FR;
            Assert.Equal(new[] { "Chasseur de crabes", "Cœur de la mer", "Bienvenue dans ma boutique, matelot !" }, Read());
        }
    }
}
