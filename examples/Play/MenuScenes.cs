/*
 * Builds, in code, the menu, intro, missions and win scenes that Host registers, using the
 * SceneKit helpers: objects, components, private fields set by name, button listeners and
 * animation clips. BuildMenu wires the main menu to its options panel, its reset confirmation
 * panel and a loading animation. BuildIntro and BuildWin place six wording texts and start a clip
 * straight away. BuildMissions builds the RelicManager, the MissionManager and five quest slots.
 * MissionPrefabs picks each mission's reward from RewardRelics by its index, so the order of that
 * list is part of the contract.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using Interfaces.Menu;
using Item;
using Menu;
using Player;
using UnityEngine;
using UnityEngine.UI;
using static Play.SceneKit;
using Anim = FeedBack.Animation.Animation;

namespace Play
{
    // The menu scenes as the Unity scenes hold them: placeholders, serialized fields, buttons and clips' events.
    public static class MenuScenes
    {
        // A menu toggle (Switch): its on and off images are buttons (NAMEOn shown when on, NAMEOff when off);
        // clicking the shown one flips the setting and shows the other.
        static Switch Toggle(string name, GameObject parent, MainMenu menu, UnityEngine.Events.UnityAction flip)
        {
            GameObject go = Make(name, parent), on = Make(name + "On", go), off = Make(name + "Off", go);
            // Both images get the same three listeners in the same order: flip the setting, hide
            // the clicked image, show the other one. The foreach deconstruction gives each pass
            // its own shown and other, so each lambda keeps its own pair.
            foreach ((GameObject shown, GameObject other) in new[] { (on, off), (off, on) })
            {
                Button button = shown.AddComponent<Button>();
                button.onClick.AddListener(flip);
                button.onClick.AddListener(() => menu.DisableGameObject(shown));
                button.onClick.AddListener(() => menu.EnableGameObject(other));
            }
            // The Switch gets both images through m_On and m_Off, so the menu code can show the
            // one that matches the setting.
            return Add<Switch>(go, ("m_On", on), ("m_Off", off));
        }

        public static void BuildMenu()
        {
            Add<AppData>(Make("AppData"));
            Add<WordingManager>(Make("WordingManager"));
            GameObject canvas = Make("Canvas"), options = Make("OptionPanel", canvas, null, false), confirm = Make("ConfirmPanel", canvas, null, false);
            MainMenu menu = canvas.AddComponent<MainMenu>();
            Word("Title", canvas, WordingId.Game);
            Button("Start", canvas, menu.StartGame);
            // Options and Close toggle the panel (MainMenu.m_IsOption): it shows while the options are on.
            UnityEngine.Events.UnityAction toggleOptions = () => { menu.ActiveOptions(); options.SetActive(Get<bool>(menu, "m_IsOption")); };
            Button("Options", canvas, toggleOptions);
            Word("OptionsText", options, WordingId.opt1);
            Word("MusicText", options, WordingId.opt2);
            Switch music = Toggle("Music", options, menu, menu.ActivateSound);
            Word("EffectsText", options, WordingId.opt3);
            Switch effects = Toggle("Effects", options, menu, menu.ActivateFxSound);
            Word("ResetText", options, WordingId.opt4);
            // Reset resets nothing itself: it plays the confirm animation with "on" and shows the
            // confirm panel.
            Button("Reset", options, () => { menu.PlayAnimConfirm("on"); menu.EnableGameObject(confirm); });
            Word("ReviewIntroText", options, WordingId.opt5);
            Button("ReviewIntro", options, menu.ReviewIntro);
            Button("Close", options, toggleOptions);
            // "Are you sure?": Yes resets the save (prefs and Mission.dat), No keeps it.
            Word("ConfirmText", confirm, WordingId.opt6);
            // Both buttons get the same closing listener after their own handler, so Yes runs
            // ResetSave before the panel closes, and No only closes it.
            foreach (Button button in new[] { Button("Yes", confirm, menu.ResetSave), Button("No", confirm, () => { }) })
                button.onClick.AddListener(() => { menu.PlayAnimConfirm("off"); menu.DisableGameObject(confirm); });
            // The loading clip ends by loading the next scene (Intro, MenuMissions or Map2).
            GameObject loading = Make("Loading", canvas);
            Clips(loading, ("loading", "LoadingMainScene", 1f));
            Add<Anim>(loading);
            Set(menu, "m_OptionAnimator", options.AddComponent<Animator>());
            // The loading Animator is read back with GetComponent, so this line must stay after
            // the Clips call on loading.
            Set(menu, "m_LoadingAnimator", loading.GetComponent<Animator>());
            Set(menu, "m_AnimatorConfirm", confirm.AddComponent<Animator>());
            Set(menu, "m_SoundSwitch", music);
            Set(menu, "m_SoundFxSwitch", effects);
            Set(menu, "m_audioMix", Host.Mixer);
        }

        // The intro's clip plays when the scene opens and its last event loads the game (SceneLoader to index 3).
        public static void BuildIntro()
        {
            Add<WordingManager>(Make("WordingManager"));
            GameObject intro = Make("IntroAnim");
            // WordingId.Intro1 + i relies on Intro1 to Intro6 having consecutive enum values, so i
            // = 0 to 5 names Intro1 to Intro6.
            for (int i = 0; i < 6; i++) Word("Intro" + (i + 1), intro, WordingId.Intro1 + i);
            Add<Anim>(intro);
            Add<SceneLoader>(intro, ("indexScene", 3));
            // The clip starts as soon as the scene is built, with nothing to click.
            Clips(intro, ("intro", "LoadingMap2", 12f)).Play("intro");
        }

        // The end: the outro texts, then the win clip's last event goes back to the menu.
        public static void BuildWin()
        {
            Add<WordingManager>(Make("WordingManager"));
            GameObject win = Make("WinAnim");
            for (int i = 0; i < 6; i++) Word("Outro" + (i + 1), win, WordingId.Outro1 + i);
            // PlayerAudio is handed its own AudioSource on the same object.
            Add<PlayerAudio>(win).sourceAudio = win.AddComponent<AudioSource>();
            Clips(win, ("win", "LoadMenu", 10f)).Play("win");
        }

        public static void BuildMissions()
        {
            Add<WordingManager>(Make("WordingManager"));
            List<Relic> rewards = RewardRelics();
            Add<RelicManager>(Make("RelicManager"), ("m_Relics", rewards), ("m_CommonRelic", new List<Relic>()), ("m_RareRelic", new List<Relic>()),
                ("m_BossRelic", new List<Relic>()), ("m_ShopRelic", new List<Relic>()), ("m_RewardRelic", RewardRelics()));
            MakeMissionManager();
            GameObject canvas = Make("Canvas");
            // The quest screen's SceneLoader is made with index 3, so loading the level from here
            // opens the game scene.
            UIMission ui = Add<UIMission>(canvas, ("m_SceneLoader", Add<SceneLoader>(canvas, ("indexScene", 3))));
            List<QuestUI> quests = new List<QuestUI>();
            for (int i = 0; i < 5; i++)
            {
                // slot copies i because the for loop has one shared variable; without the copy
                // every Claim button would call AddRelic(5) after the loop ends.
                int slot = i;
                string n = (i + 1).ToString();
                GameObject quest = Make("Quest" + n, canvas);
                quest.AddComponent<Animator>();
                Text count = Text("Count" + n, quest);
                GameObject done = Word("Done" + n, quest, WordingId.Termine).gameObject;
                // Each quest slot N gets MissionN, CountN and RewardN texts, the DoneN mark, the
                // ClaimN button, a BarN image and m_id = N - 1.
                quests.Add(Add<QuestUI>(quest, ("m_DescrptionText", Text("Mission" + n, quest)), ("m_CompteurValue", count), ("m_RewardText", Text("Reward" + n, quest)),
                    ("m_IsComplete", done), ("m_BtnReward", Button("Claim" + n, quest, () => ui.AddRelic(slot)).gameObject),
                    ("m_Bar", Make("Bar" + n, quest).AddComponent<Image>()), ("m_id", i)));
                // The complete mark and the reward button stay hidden until the quest's UI shows a success.
                done.SetActive(false);
                // The reward button is read back from the QuestUI's own field, the same object
                // that Claim created.
                Get<GameObject>(quests[i], "m_BtnReward").SetActive(false);
            }
            Button play = Button("Play", canvas, ui.LoadLevel);
            // LoadLevel runs before the button disables itself, because the listeners run in the
            // order they were added.
            play.onClick.AddListener(() => ui.DisableButton(play));
            play.gameObject.SetActive(false);
            // MissionUI gets all five quests and the hidden Play button as its next button.
            Add<MissionUI>(canvas, ("m_Quest", quests), ("m_BtnNext", play.gameObject));
        }

        // Reward relics (prefabs, in this order: gold 150/300/500, max life 50, crit 10/15, dodge 10): GameItem + Relic (Reward rarity)
        // + a consumable effect used at the next run's start.
        public static List<Relic> RewardRelics()
        {
            List<Relic> relics = new List<Relic>();
            // Every reward prefab is named after its ItemName and carries GameItem, Relic and an
            // effect of type T.
            void Reward<T>(ItemName id, params (string, object)[] effect) where T : ARelic
            {
                GameObject go = Prefab(id.ToString());
                Add<GameItem>(go, ("m_ItemId", id));
                relics.Add(Add<Relic>(go, ("m_Rarity", Rarity.Reward), ("m_IsUnique", true)));
                // Each effect's own fields get three shared settings: consumable, Treasure screen
                // and LootRelic event.
                Add<T>(go, effect.Append(("m_isConsomable", true)).Append(("m_Screen", Game.Scene.Treasure)).Append(("m_Event", GameEvent.LootRelic)).ToArray());
            }
            // The order of the calls fixes the indexes used by MissionPrefabs: 0 gold 150, 1 gold
            // 300, 2 gold 500, 3 life 50, 4 crit 10, 5 crit 15, 6 dodge 10.
            Reward<RewardGold>(ItemName.rewardGold150, ("m_Value", 150));
            Reward<RewardGold>(ItemName.rewardGold300, ("m_Value", 300));
            Reward<RewardGold>(ItemName.rewardGold500, ("m_Value", 500));
            Reward<MaxLife>(ItemName.rewardLife50, ("m_Value", 50), ("m_isPercent", false));
            Reward<Critique>(ItemName.rewardCritic10, ("m_CritValue", 10));
            Reward<Critique>(ItemName.rewardCritic15, ("m_CritValue", 15));
            Reward<Esquive>(ItemName.rewardEsquiv10, ("m_EsquiveValue", 10));
            return relics;
        }

        // The MissionManager (DontDestroyOnLoad) with its mission prefabs by tier (2 common, 2 medium, 1 hard drawn), each with a reward relic.
        public static MissionManager MakeMissionManager()
        {
            List<GameObject>[] missions = MissionPrefabs(RewardRelics());
            // missions[0], [1] and [2] are the common, medium and hard lists in the order
            // MissionPrefabs returns them.
            return Add<MissionManager>(Make("MissionManager"), ("m_CommonMission", missions[0]), ("m_MediumMission", missions[1]), ("m_HardMission", missions[2]));
        }

        static List<GameObject>[] MissionPrefabs(List<Relic> rewards)
        {
            List<GameObject> common = new List<GameObject>(), medium = new List<GameObject>(), hard = new List<GameObject>();
            // A mission prefab: counts (type) events evt/scene/id up to goal; name, description, reward text, reward relic (index in rewards).
            AMission Mission<T>(List<GameObject> tier, MissionType type, GameEvent evt, Game.Scene scene, StatID id, int goal, WordingId name, WordingId text, WordingId gift, int reward, bool bar = true) where T : AMission
            {
                // Each mission prefab is named after its MissionType and added to its tier's list
                // before its fields are set.
                GameObject go = Prefab(type.ToString());
                tier.Add(go);
                // The single bar flag sets both m_IsBar and m_IsCompteur, so a mission shows
                // either both or neither.
                return Add<T>(go, ("m_TypeMission", type), ("Event", evt), ("SceneEvent", scene), ("m_IDACOMPTER", id), ("m_InitValue", goal), ("m_MissionName", name),
                    ("m_Description", text), ("m_RewardDescription", gift), ("m_Reward", rewards[reward]), ("m_IsBar", bar), ("m_IsCompteur", bar));
            }
            // Short local names for the events that are repeated across the mission list below.
            GameEvent kill = GameEvent.MobDeath, hit = GameEvent.PlayerAttack, hurt = GameEvent.MobAttack, spell = GameEvent.Sort;
            Game.Scene fight = Game.Scene.Fight;
            // Five common, five medium and four hard missions follow. The last number is the
            // reward index, so TuerCrabe's 0 is gold 150, matching its OR150 text.
            Mission<Compteur>(common, MissionType.TuerCrabe, kill, fight, StatID.crabe, 5, WordingId.QueteCrabe, WordingId.DCrab, WordingId.OR150, 0);
            Mission<Compteur>(common, MissionType.TuerPirate, kill, fight, StatID.pirate, 5, WordingId.QuetePirate, WordingId.DPirate, WordingId.Vie50, 3);
            Mission<Compteur>(common, MissionType.QusePotions, spell, fight, StatID.potion, 3, WordingId.QusePotions, WordingId.DPotion, WordingId.OR150, 0);
            Mission<Compteur>(common, MissionType.Qcrit, hit, fight, StatID.crit, 5, WordingId.Qcrit, WordingId.DCrane, WordingId.Crit10, 4);
            Mission<Compteur>(common, MissionType.Qesquive, hurt, fight, StatID.esquive, 5, WordingId.Qesquive, WordingId.DChapeauGris, WordingId.Esquive10, 6);
            Mission<DamageSubi>(medium, MissionType.Qdmg100, hurt, fight, StatID.damageSubi, 100, WordingId.Qdmg100, WordingId.DBurger, WordingId.OR300, 1);
            Mission<Compteur>(medium, MissionType.Qshield20, spell, fight, StatID.shieldUse, 20, WordingId.Qshield20, WordingId.Dshield20, WordingId.Vie50, 3);
            Mission<Compteur>(medium, MissionType.QtripleAttq, spell, fight, StatID.attaqueZone, 1, WordingId.QtripleAttq, WordingId.DEnclume, WordingId.OR300, 1);
            // Survive one blow of 10 damage or more (DamageSubiWDie).
            Mission<DamageSubiWDie>(medium, MissionType.Qlife200, hurt, fight, StatID.damageSubi, 10, WordingId.Qlife200, WordingId.Qlife200, WordingId.Vie50, 3, false);
            // This is the only mission counted on the Treasure screen, on GoldReceive events, with
            // a goal of 800 and no bar.
            Mission<WinGold>(medium, MissionType.Qgold800, GameEvent.GoldReceive, Game.Scene.Treasure, StatID.orCollecte, 800, WordingId.Qgold800, WordingId.Dor800, WordingId.OR300, 1, false);
            Mission<Compteur>(hard, MissionType.Qboost150, spell, fight, StatID.attaqueBuff, 150, WordingId.Qboost150, WordingId.DBoost150, WordingId.OR500, 2);
            Mission<Compteur>(hard, MissionType.Qmiss, hit, fight, StatID.MissAttq, 15, WordingId.Qmiss, WordingId.Dmiss15, WordingId.Esquive10, 6);
            Mission<DamageSubi>(hard, MissionType.Qdmg2500, hurt, fight, StatID.damageSubi, 2500, WordingId.Qdmg2500, WordingId.D2500, WordingId.OR500, 2);
            // Timed: the timer starts with a run's first fight (EnableTimer); beat the King Crab before it runs out (CheckIfIsTimed).
            AMission timed = Mission<CheckIfIsTimed>(hard, MissionType.QkingC, kill, fight, StatID.roiCrabe, 0, WordingId.QkingC, WordingId.DKingC, WordingId.Crit15, 5, false);
            // EnableTimer sits on the same prefab as the timed mission and reacts to the Enter
            // event in the fight scene.
            Add<EnableTimer>(timed.gameObject, ("Event", GameEvent.Enter), ("SceneEvent", fight), ("m_InitValue", 600));
            return new[] { common, medium, hard };
        }
    }
}
