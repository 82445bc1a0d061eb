/*
 * Builds the whole game scene in code: it makes all the prefabs through GamePrefabs, then the
 * cameras, the sea chart, the managers, the fight stage, the player and GameManager. After that
 * come the HUD panels, drag and drop, the tutorials and the fx. Most references between components
 * are filled by field name through Set after both objects exist, so a panel made late can still
 * fill a field of a manager made early. In a few places creation order matters, for the chart
 * before GameManager and the wood sword before the player. Hidden makes sets of children that
 * start hidden.
 */
using System.Collections.Generic;
using System.Linq;
using ActionPoint;
using Cinemachine;
using Ennemy;
using Fight;
using Game;
using Interface;
using Interfaces;
using Interfaces.Inventory;
using Item;
using Player;
using UnityEngine;
using UnityEngine.UI;
using VideoCamera;
using static Play.GamePrefabs;
using static Play.SceneKit;
using Anim = FeedBack.Animation.Animation;

namespace Play
{
    // The game scene "Map2" (build index 3) as the Unity scene holds it: managers, the player, the HUD and panels, the map,
    // the fight's spawn points "0".."3", and the prefabs (GamePrefabs) the managers draw from.
    public static class GameScene
    {
        /// <summary>
        /// Returns the children in the order named, so callers index them by position, e.g.
        /// heroFx[0] is HeroBleed.
        /// </summary>
        static GameObject[] Hidden(GameObject parent, params string[] names) => names.Select(n => Make(n, parent, null, false)).ToArray();

        public static void Build()
        {
            // ---- prefabs ----
            Bestiary bestiary = Enemies();
            // Made after the bestiary and before Levels, which mixes these islands into its
            // tables.
            GameObject[] events = EventIslands(bestiary);
            List<GenericLootDropTableGameObject> levels = Levels(bestiary, events);
            GameObject[] chests = Chests();
            // Relics and weapons both take the Crabling as their summoned or swapped-in enemy.
            Relics relics = MakeRelics(bestiary.Crabling);
            List<GameItem>[] weapons = Weapons(bestiary.Crabling);
            List<Relic> rewards = MenuScenes.RewardRelics();

            // ---- cameras ----
            GameObject cameraObject = Make("MainCamera", null, "MainCamera");
            // Sits at z -10, in front of the z 0 plane that At places objects on.
            cameraObject.transform.position = new Vector3(0f, 0f, -10f);
            Camera cam = cameraObject.AddComponent<Camera>();
            // Only the shake flag differs; the default, enemy and pirate cameras get a shaker.
            CinemachineVirtualCamera Vcam(string name, bool shake)
            {
                CinemachineVirtualCamera v = Make(name).AddComponent<CinemachineVirtualCamera>();
                if (shake) v.gameObject.AddComponent<CinemachineCameraShaker>();
                return v;
            }
            // The fight camera is stored three times: as m_VirtualCamera, as m_FightVCam and as
            // the only entry of m_FightCam.
            CinemachineVirtualCamera fightCam = Vcam("FightVCam", false), shopCam = Vcam("ShopVCam", false);
            CameraManager cameras = Add<CameraManager>(Make("CameraManager"), ("m_VirtualCamera", fightCam.gameObject), ("m_FightVCam", fightCam.gameObject),
                ("m_ShopVCam", shopCam.gameObject), ("m_FightCam", new[] { fightCam }), ("m_DefaultCamera", Vcam("DefaultCam", true)),
                ("m_FollowCamera", Vcam("FollowCam", false)), ("m_EnemyCamera", Vcam("EnemyCam", true)), ("m_PirateCamera", Vcam("PirateCam", true)));

            // ---- the sea chart (awakes before GameManager, which triggers its first clip) ----
            GameObject map = Make("Map");
            // The chart's Animator sits on the Map object itself.
            CarteManager carte = Add<CarteManager>(map, ("m_AnimatorCarte", map.AddComponent<Animator>()));
            GameObject chart = Make("MapPanel", map);
            Label("MapTitle", chart, "Sea chart: tap the lit island to sail on");
            // Four island buttons, Isle1 to Isle4, all call nextStepCarte.
            Button[] mapSteps = Enumerable.Range(1, 4).Select(i => Button("Isle" + i, chart, carte.nextStepCarte)).ToArray();
            // Only Isle1 starts pressable.
            foreach (Button step in mapSteps.Skip(1)) step.interactable = false;
            // Isle1 also calls GameManager's EnableTutorial through its singleton.
            mapSteps[0].onClick.AddListener(() => GameManager.Instance.EnableTutorial());
            Set(carte, "MapObject", new[] { chart });
            Set(carte, "BtnMap", mapSteps);

            // ---- managers ----
            WordingManager wording = Add<WordingManager>(Make("WordingManager"));
            // Makes n clips named by index, e.g. Tracks("song", 4) gives song0 to song3.
            AudioClip[] Tracks(string name, int n) => Enumerable.Range(0, n).Select(i => new AudioClip { name = name + i }).ToArray();
            GameObject audioObject = Make("AudioManager");
            Add<AudioManager>(audioObject, ("m_AudioFx", Tracks("fx", 3)), ("m_AudioSource", audioObject.AddComponent<AudioSource>()), ("m_audioMix", Host.Mixer),
                ("m_song", new[] { Make("Song", audioObject).AddComponent<AudioSource>() }), ("m_audioBetweenLevels", Tracks("song", 4)));
            Ad.AdManager ads = Add<Ad.AdManager>(Make("AdManager"));
            Add<StatManager>(Make("StatManager"));
            SaveManager save = Add<SaveManager>(Make("SaveManager"));
            // One Relic per listed weapon, 12 in all, in common, rare, epic order; the wood sword
            // is made later and is not among them.
            List<Relic> weaponRelics = weapons.SelectMany(w => w).Select(w => w.GetComponent<Relic>()).ToList();
            // m_Relics joins every relic, the menu's reward relics and the weapon relics, and the
            // weapon relics double as the shop list.
            RelicManager relicManager = Add<RelicManager>(Make("RelicManager"), ("m_Relics", relics.All.Concat(rewards).Concat(weaponRelics).ToList()),
                ("m_CommonRelic", relics.Common), ("m_RareRelic", relics.Rare), ("m_BossRelic", relics.Boss), ("m_ShopRelic", weaponRelics),
                ("m_RewardRelic", rewards));
            // A saved run opens this scene straight from the menu: the scene holds its own MissionManager (it steps aside when one lives on).
            MenuScenes.MakeMissionManager();
            GameObject timer = Make("Timer");
            // The timer text starts hidden and empty.
            Add<Timer>(timer, ("m_Text", Label("TimeLeft", timer, "", false)));
            PAManager pa = Add<PAManager>(Make("PAManager"));
            // A boss's death clip ends its map step as a saved run rebuilds it (SaveManager.LoadMap): the step's fight song, and the Tiki's gem
            // (the King Crab's and the Kraken's come with Animation.EndBoss1/EndBoss2).
            foreach ((EnnemyClass boss, int song) in new[] { (bestiary.KingCrab, 0), (bestiary.Tiki, 1), (bestiary.Kraken, 2) })
                boss.GetComponent<Animator>().AddEvent("dead", "SwitchFightSong", 0.5f, audioObject, song);
            // Each of the three bosses gets the song index of its place (King Crab 0, Tiki 1,
            // Kraken 2), only the Tiki gets WinGem, sent to the PA manager's object, and the Ghost
            // gets neither.
            bestiary.Tiki.GetComponent<Animator>().AddEvent("dead", "WinGem", 0.5f, pa.gameObject);
            FeedBackManager feedback = Add<FeedBackManager>(Make("FeedBackManager"));
            // Six hidden "Hit" labels form the pool, with an m_Duration of 1.
            PoolBattleFloatingText battleText = Add<PoolBattleFloatingText>(Make("BattleText"), ("m_Duration", 1f));
            Set(battleText, "m_Texts", Enumerable.Range(0, 6).Select(i => Label("Hit", battleText.gameObject, "", false)).ToArray());
            // The treasure manager gets all three chest prefabs, while FightManager below gets
            // only the normal one.
            TreasureManager treasure = Add<TreasureManager>(Make("TreasureManager"), ("m_RelicManager", relicManager), ("m_TreasurPrefab", chests));
            ShopManager shop = Add<ShopManager>(Make("ShopManager"), ("m_Potion", PotionItem()));
            // The parrot's island needs 3 potions, and event islands spawn at EventSpawn.
            EventManager eventManager = Add<EventManager>(Make("EventManager"), ("m_EventIsland", events), ("m_NbPotionForParrot", 3),
                ("m_spawnEventIsland", Make("EventSpawn").transform));
            // The enemy lists and island sprites start empty.
            FightManager fight = Add<FightManager>(Make("FightManager"), ("m_Ennemy", new List<EnnemyClass>()), ("m_EnnemyPrefab", new List<GameObject>()),
                ("m_SpriteIslandBackground", new Sprite[0]), ("m_BattleText", battleText), ("m_CamManager", cameras), ("m_TreasurPrefab", chests[0]));
            // The saved weapons are normalSword1 (common list, index 1) and bloodSword (rare list,
            // index 0).
            Add<SaveWeapon>(Make("SaveWeapon"), ("m_Weapons", new[] { weapons[0][1].gameObject, weapons[1][0].gameObject }));
            Add<LOOTRELIC>(Make("LootRelic"), ("m_RelicAActiver", new Relic[0])); // debug: R deletes all the prefs

            // ---- the fight's stage: spawn points "0".."3", the island (chests land on it), its decor, where the player walks ----
            GameObject spawns = Make("Spawns");
            // Spawn points named "0" to "3" sit at x 20, 40, 60 and 80 on y 0.
            Set(fight, "m_SpawnPoints", Enumerable.Range(0, 4).Select(i => At(Make(i.ToString(), spawns), 20f + 20f * i, 0f).transform).ToArray());
            GameObject island = Make("Island");
            // One transform serves as both the treasure's spawn and its target, at x 100.
            Transform chestSpawn = Make("ChestSpawn", At(Make("ChestArea"), 100f, 0f)).transform;
            Set(fight, "m_ImgIslandBackground", island);
            Set(fight, "m_SpawnBackGround", Make("Background"));
            Set(fight, "m_SpawnTreasur", chestSpawn);
            Set(fight, "m_TargetTreasur", chestSpawn);
            // The player target sits at x 40, the same x as spawn point "1".
            Set(fight, "m_PlayerTarget", At(Make("PlayerTarget"), 40f, 0f).transform);

            // ---- the player (tagged "Player"); the wood sword is made first so its Start sets its damage before PlayerData reads it ----
            GameObject wood = Make("WoodSword");
            // Rarity 0 and attack 10, so its price is 80; it belongs to none of the three weapon
            // lists.
            GameItem woodSword = Weapon(wood, ItemName.woodsword1, WeaponId.woodsword1, 0, 10);
            GameObject player = Make("Player", null, "Player");
            PlayerData data = player.AddComponent<PlayerData>();
            Inventory inventory = player.AddComponent<Inventory>();
            player.AddComponent<PlayerRelicManager>();
            GameObject hero = Make("Hero", player);
            Animator heroAnimator = hero.AddComponent<Animator>();
            Add<PlayerAnimator>(hero, ("m_Animator", heroAnimator));
            // Nine clip events, two of which ("attack" and "slash") play the same Attack sound.
            Sounds(hero, ("attack", "Attack"), ("slash", "Attack"), ("touched", "Hitted"), ("walk", "Footsteps"), ("potion", "Healhero"),
                ("shield", "ShieldOn"), ("powerup", "Heal"), ("death", "Death"), ("newweapon", "Newcard"));
            GameObject slot = Make("WeaponSlot", hero);
            // The starting sword hangs under the slot the inventory holds as m_WeaponSlot.
            wood.transform.SetParent(slot.transform);
            // The parrot companion starts hidden and is tagged "Companion"; its SkillManager has
            // m_Damage 8 and its turn range is 2 to 4.
            GameObject parrot = Make("Parrot", hero, "Companion", false);
            Label("ParrotMate", parrot, "your parrot");
            Add<SkillManager>(parrot, ("m_Character", parrot), ("m_Damage", 8));
            CompanionManager companion = Add<CompanionManager>(parrot, ("m_MinTurn", 2), ("m_MaxTurn", 4), ("m_Animator", parrot.AddComponent<Animator>()));
            Sounds(parrot, ("attack", "ParrotAttack"));
            // Index 0 is bleed, 1 crit and 2 miss, matching the PlayerData fields set below.
            GameObject[] heroFx = Hidden(hero, "HeroBleed", "CritFx", "MissFx");
            Text vengeance = Label("Vengeance", hero, "vengeance: attack x2", false);
            // The hero starts at 100 of 100 life, with dodge 5 and crit 5.
            Set(data, "m_Life", 100); Set(data, "m_MaxLife", 100); Set(data, "m_Inventory", inventory); Set(data, "m_PLayerRenderer", hero.transform);
            Set(data, "m_FloatTextPosition", Make("HeroFloatText", hero)); Set(data, "m_Companion", companion); Set(data, "m_BleedAnimation", heroFx[0]);
            Set(data, "m_Esquive", 5); Set(data, "m_Crit", 5); Set(data, "m_FxCrit", heroFx[1]); Set(data, "m_FxMiss", heroFx[2]);
            Set(data, "m_FxVengence", vengeance.gameObject);
            // One look object per weapon, 13 in all (the wood sword first, then the 12 listed),
            // each carrying only item id and type; only the wood sword's look is made active.
            GameItem[] looks = new[] { woodSword }.Concat(weapons.SelectMany(w => w)).Select(w =>
            {
                GameObject look = Make(w.name + "Look", hero, null, w == woodSword);
                return Add<GameItem>(look, ("m_ItemId", w.ItemId), ("m_Type", ItemType.Weapon));
            }).ToArray();
            // One potion out of a maximum of 3, and no hats.
            Set(inventory, "m_NbPotions", 1); Set(inventory, "m_MaxPotions", 3); Set(inventory, "m_Weapon", wood.GetComponent<Weapon>());
            Set(inventory, "m_WeaponSlot", slot.transform); Set(inventory, "m_PlayerWeapons", looks); Set(inventory, "m_PlayerHats", new GameItem[0]);
            Set(inventory, "m_PlayerPendentif", Hidden(hero, "Pendant0", "Pendant1", "Pendant2", "Pendant3"));
            // FightManager shares this PlayerData, whose HUD texts are filled below.
            Set(fight, "m_Player", data);

            // ---- GameManager (after CarteManager and FightManager) ----
            GameManager game = Add<GameManager>(Make("GameManager"), ("m_FightManager", fight), ("m_ShopManager", shop), ("m_RelicManager", relicManager),
                ("m_WordingManager", wording), ("m_RelicListManager", Add<RelicListManager>(Make("RelicListManager"))), ("m_Popup", Add<Popup>(Make("Popup"))),
                ("m_MaxLevel", levels.Count), ("m_Language", Application.systemLanguage == SystemLanguage.French ? Language.FR : Language.EN), ("m_Levels", levels), ("m_WeaponCommon", weapons[0]), ("m_WeaponRare", weapons[1]),
                ("m_WeaponEpic", weapons[2]), ("m_CurrentWeapon", woodSword), ("m_PlayerItem", new List<GameItem>()), ("m_GameItem", new List<GameItem>()));

            // ---- HUD ----
            GameObject canvas = Make("Canvas");
            InterfaceManager hud = Add<InterfaceManager>(canvas);
            Text gold = Label("Gold", canvas), life = Label("Life", canvas), potions = Label("Potions", canvas);
            Set(data, "m_UILife", life);
            Set(data, "m_UIAttack", Label("Attack", canvas));
            // Five gem slots, of which only the first two are shown (i <= 2).
            GameObject[] gemSlots = Enumerable.Range(1, 5).Select(i => Label("GemSlot" + i, canvas, "( )", i <= 2).gameObject).ToArray();
            // Gem1 to Gem5 each sit hidden inside the slot of the same index.
            GameObject[] gems = gemSlots.Select((s, i) => Label("Gem" + (i + 1), s, "(*)", false).gameObject).ToArray();
            GameObject steps = Make("Steps", canvas);
            Set(hud, "m_NextStep", steps.AddComponent<Animator>()); Set(hud, "m_Steps", Hidden(steps, "Step1", "Step2"));
            Set(hud, "m_GoldText", gold); Set(hud, "m_LifeText", life); Set(hud, "m_LifeBar", Make("LifeBar", canvas).AddComponent<Image>());
            Set(hud, "m_PotionText", potions); Set(hud, "m_LevelText", Label("Level", canvas)); Set(hud, "m_LuckText", Label("Luck", canvas));
            Set(hud, "m_GemSlots", gemSlots); Set(hud, "m_Gems", gems);
            Text Notice(string name, WordingId id) => Word(name, canvas, id, false);
            Set(hud, "m_Error", Notice("PriorityError", WordingId.ErrorText).gameObject);
            GameObject quest = Make("QuestComplete", canvas, null, false);
            Set(hud, "m_QuestComplete", quest); Set(hud, "m_QuestText", Label("QuestText", quest));
            GameObject bossWin = Make("BossWin", canvas, null, false);
            Word("BossDone", bossWin, WordingId.Termine); Word("GemWon", bossWin, WordingId.GemPlus);
            // CloseWin hides the boss panel through the Animation on it, whose m_GameObjectToHide
            // is that same panel.
            Button("CloseWin", bossWin, Add<Anim>(bossWin, ("m_GameObjectToHide", bossWin)).HideGameObject);
            Set(hud, "m_WinPanel", bossWin);

            // The fight panel: the potion and the fight cards (buffs; the zone attack card is won at the first boss).
            GameObject fightPanel = Make("FightPanel", canvas, null, false);
            Button potionButton = Make("Potion", fightPanel).AddComponent<Button>();
            // Heals 30 per use; the potion count text is the HUD's Potions label.
            potionButton.onClick.AddListener(Add<Potion>(potionButton.gameObject, ("m_HealValue", 30), ("m_NbPotion", potions), ("m_Inventory", inventory)).Heal);
            GameObject cards = Make("FightCards", fightPanel);
            Button("AttackBuff", cards, pa.BuffAttaque);
            Button("Shield", cards, pa.BuffDefense);
            // The zone card starts hidden and is the HUD's only entry of m_Cartes and
            // SaveManager's m_FightCard.
            GameObject zone = Button("ZoneAttack", cards, pa.AttackZone).gameObject;
            zone.SetActive(false);
            Set(hud, "m_FightCards", cards); Set(hud, "m_Cartes", new[] { zone });
            Set(save, "m_FightCard", zone);
            Set(fight, "m_FightPanel", fightPanel);
            Set(eventManager, "m_FightPanel", fightPanel);
            GameObject shield = Make("ShieldFx", hero, null, false);
            // The shield fx starts hidden, and its "block" clip plays ShieldOFF.
            Sounds(shield, ("block", "ShieldOFF"));
            // The PA manager gets a maximum of 2 points and a defense value of 40.
            Set(pa, "m_Player", data); Set(pa, "m_MaxPA", 2); Set(pa, "m_DefenseValue", 40);
            Set(pa, "m_FxPlayer", Hidden(hero, "PowerFx0", "PowerFx1", "PowerFx2", "PowerFx3"));
            Set(pa, "m_FxShield", shield); Set(pa, "m_AnimFxShield", shield.GetComponent<Animator>());
            // Attack buff first, then shield, in the same order as the two cards above.
            Set(pa, "m_BuffUiPlayer", new[] { Label("AttackBuffed", canvas, "attack buffed", false).gameObject, Label("Shielded", canvas, "shield up", false).gameObject });

            // The shop: four places on its stall (potion, weapon, two relics; world objects, so a relic bought stays active), and its panel:
            // a button per place (select), the selected item's texts, buy, reload (ad), leave.
            GameObject shopPanel = Make("ShopPanel", canvas, null, false);
            // InterfaceShop lives on its own child of the canvas and holds the hidden panel.
            InterfaceShop shopUi = Add<InterfaceShop>(Make("InterfaceShop", canvas), ("m_Panel", shopPanel));
            GameObject stall = Make("ShopStall");
            // The stall places sit at x 20, 40, 60 and 80 on y 200.
            GameObject[] places = Enumerable.Range(1, 4).Select(i => At(Make("ShopPlace" + i, stall), 20f * i, 200f)).ToArray();
            // Each lambda keeps its own n from Select, so Item1 calls SwitchObject(0) and Item4
            // calls SwitchObject(3).
            GameObject[] itemButtons = Enumerable.Range(0, 4).Select(n => Button("Item" + (n + 1), shopPanel, () => shopUi.SwitchObject(n)).gameObject).ToArray();
            Set(shopUi, "m_PriceTexts", itemButtons.Select((p, i) => Label("Price" + (i + 1), p)).ToArray());
            Set(shopUi, "m_QuantityTexts", itemButtons.Select((p, i) => Label("Stock" + (i + 1), p)).ToArray());
            // Six fields, m_NameText through m_SpecialText, each get a label named ItemName,
            // ItemDescription and so on.
            foreach (string field in new[] { "Name", "Description", "Story", "Attack", "Life", "Special" })
                Set(shopUi, "m_" + field + "Text", Label("Item" + field, shopPanel));
            Set(shopUi, "m_GoldText", Label("ShopGold", shopPanel)); Set(shopUi, "m_DialogueText", Label("ShopDialogue", shopPanel));
            Set(shopUi, "m_LuckText", Label("ShopLuck", shopPanel));
            Button("Buy", shopPanel, shopUi.Buy);
            Add<CloseShop>(Make("LeaveShop", shopPanel).AddComponent<Button>().gameObject, ("m_ShopPanel", shopPanel));
            GameObject reload = Make("ReloadShop", shopPanel);
            reload.AddComponent<Text>().text = "watch an ad for new items";
            // The reload object is a plain text whose AdReloadItems points at the shop manager.
            Add<AdReloadItems>(reload, ("m_Manager", shop));
            Set(shop, "m_Positions", places); Set(shop, "m_ShopPanel", shopPanel); Set(shop, "m_UiInterface", shopUi);
            // m_Panels lists the fight panel first, then the shop panel.
            Set(hud, "m_Panels", new[] { fightPanel, shopPanel });

            // The treasure: the gold card ("next" clip → EndGoldCardAnimation, then the card is gone), the two relic cards ("valid1"/"valid2" →
            // EndSelectRelicCardAnimation, then the cards are gone; the chosen relic's instance is kept outside them),
            // the choice of the next island or the shop.
            GameObject goldCard = Make("GoldCard", canvas, null, false);
            // Both events sit on "next" at 0.5, in the order listed.
            Animator goldAnimator = Clips(goldCard, ("next", "EndGoldCardAnimation", 0.5f), ("next", "HideGameObject", 0.5f));
            Add<Anim>(goldCard, ("m_GameObjectToHide", goldCard));
            Sounds(goldCard, ("next", "Coin"));
            Set(treasure, "m_CanvasGold", goldCard); Set(treasure, "m_GoldAnimator", goldAnimator);
            Set(treasure, "m_GoldText", Label("ChestGold", goldCard));
            // Three hidden icons share the name GoldIcon and differ only by index: 0 is a few
            // coins, 1 a purse, 2 a boss hoard.
            Set(treasure, "m_GoldsIcon", new[] { "a few coins", "a purse", "a boss hoard" }.Select(t => Label("GoldIcon", goldCard, t, false).gameObject).ToArray());
            Set(treasure, "m_GoldButton", Make("TakeGold", goldCard).AddComponent<Button>());
            GameObject relicCards = Make("RelicCards", canvas, null, false);
            Animator relicAnimator = Clips(relicCards, ("valid1", "EndSelectRelicCardAnimation", 0.5f), ("valid2", "EndSelectRelicCardAnimation", 0.5f),
                ("valid1", "HideGameObject", 0.5f), ("valid2", "HideGameObject", 0.5f));
            Add<Anim>(relicCards, ("m_GameObjectToHide", relicCards));
            Sounds(relicCards, ("choice1", "Cardflip"), ("choice2", "Cardflip"), ("valid1", "Newcard"), ("valid2", "Newcard"));
            List<GameObject> glows = new List<GameObject>();
            GameObject[] relicCardObjects = new GameObject[2];
            // Two passes build Relic1 and Relic2, with labels prefixed Card1 and Card2.
            for (int k = 1; k <= 2; k++)
            {
                GameObject card = Make("Relic" + k, relicCards);
                string c = "Card" + k;
                Add<RelicCard>(card, ("m_Interface", new RelicInterface { Title = Label(c + "Name", card), Description = Label(c + "Text", card),
                    Attack = Label(c + "Attack", card), Life = Label(c + "Life", card), Special = Label(c + "Special", card) }));
                Set(treasure, k == 1 ? "m_FirstRelicButton" : "m_SecondRelicButton", card.AddComponent<Button>());
                Set(treasure, k == 1 ? "m_ConfirmFirstRelic" : "m_ConfirmSecondRelic", Make("Confirm" + k, card).AddComponent<Button>());
                // Three hidden rarity glows per card, so m_VisualEffectRelic holds card 1's
                // common, rare and boss glows at 0 to 2 and card 2's at 3 to 5.
                glows.AddRange(new[] { "common", "rare", "boss" }.Select(r => Label(c + "Rarity", card, r, false).gameObject));
                relicCardObjects[k - 1] = card;
            }
            Set(treasure, "m_CanvasRelics", relicCards); Set(treasure, "m_RelicAnimator", relicAnimator); Set(treasure, "m_Cards", relicCardObjects);
            Set(treasure, "m_RelicParent", Make("RelicHolder").transform); Set(treasure, "m_VisualEffectRelic", glows.ToArray());
            GameObject choice = Make("ChoicePanel", canvas, null, false);
            Set(treasure, "m_ChoicePanel", choice); Set(treasure, "m_AnimatorChoice", choice.AddComponent<Animator>());
            // Next island first, then shop.
            Set(treasure, "m_ButtonPannel", new[] { Button("NextIsland", choice, treasure.GoNextIsland), Button("GoShop", choice, treasure.LeaveIslandGoToShop) });

            // Game over: its button runs GameManager.Retry and a new run starts from the missions (SceneLoader to index 2).
            GameObject gameOver = Make("GameOverPanel", canvas, null, false);
            Word("GameOverTitle", gameOver, WordingId.GameOverTitle); Word("GameOverText", gameOver, WordingId.GameOverText1);
            Word("GameOverGold", gameOver, WordingId.GameOverText2);
            SceneLoader loader = Add<SceneLoader>(gameOver, ("indexScene", 2));
            // Retry is the button's first action, and the scene loader's listener added next runs
            // after it.
            Button retry = Button("Retry", gameOver, game.Retry);
            retry.onClick.AddListener(loader.ActiveScene);
            Set(hud, "m_GameOverPanel", gameOver);

            // Inventory (relic list) and the stats card (crit/dodge, help, abandon).
            GameObject inventoryPanel = Make("InventoryPanel", canvas, null, false);
            Add<InventoryUI>(Make("InventoryUI", canvas), ("m_Panel", inventoryPanel), ("m_List", Label("RelicList", inventoryPanel)));
            Button("CloseInventory", inventoryPanel, () => inventoryPanel.SetActive(false));
            // The inventory button reaches InventoryUI through its Instance, not through a stored
            // reference.
            Button inventoryButton = Button("Inventory", canvas, () => InventoryUI.Instance.ShowInventory());
            Add<ListRelicButton>(inventoryButton.gameObject, ("m_Animator", inventoryButton.gameObject.AddComponent<Animator>()));
            // The ad manager holds the inventory button's object.
            Set(ads, "m_Inventory", inventoryButton.gameObject);
            GameObject statsCard = Make("StatsCard", canvas, null, false);
            GameObject help = Make("StatsHelp", statsCard, null, false);
            help.AddComponent<Animator>();
            Word("HelpCrit", help, WordingId.CriticLvl); Word("HelpDodge", help, WordingId.EscapeLvl);
            Button("CloseHelp", help, () => help.SetActive(false));
            // Index 0 is crit and index 1 is dodge, for both the texts and the bars.
            CarteStat stats = Add<CarteStat>(statsCard, ("m_NbPercent", new[] { Label("CritChance", statsCard), Label("DodgeChance", statsCard) }),
                ("m_PercentStats", new[] { Make("CritBar", statsCard).AddComponent<Image>(), Make("DodgeBar", statsCard).AddComponent<Image>() }), ("m_Tutorial", help));
            Button("Help", statsCard, stats.ShowTutorial);
            Button("Abandon", statsCard, stats.Abandon);
            Button("CloseStats", statsCard, () => statsCard.SetActive(false));
            Button("Stats", canvas, () => statsCard.SetActive(true));

            // ---- drag and drop: press the handle, drag the aim (MouseMove2D) onto an enemy along the line (LineManager), release ----
            (EnableDragAndDrop, MouseMove2D, GameObject, GameObject) Drag(GameObject handle, float y)
            {
                // The line has no parent, starts hidden and sits 40 below the handle: the sword at
                // -20 gives -60, and the tutorial handle at -40 gives -80.
                GameObject line = At(Make(handle.name + "Line", null, null, false), 0f, y - 40f);
                line.AddComponent<LineRenderer>();
                GameObject aim = Make(handle.name + "Aim", line);
                // The aim gets both the main camera and the fight camera's object.
                MouseMove2D move = Add<MouseMove2D>(aim, ("cam", cam), ("m_FightCam", fightCam.gameObject));
                Add<LineManager>(line, ("m_Target", aim.transform));
                At(handle, 0f, y).AddComponent<BoxCollider2D>();
                // Two colors, white first, then green.
                EnableDragAndDrop dnd = Add<EnableDragAndDrop>(handle, ("LineCurve", line), ("m_sprite", aim.AddComponent<SpriteRenderer>()),
                    ("m_Color", new[] { Color.white, Color.green }), ("cam", cam), ("m_FightCam", fightCam.gameObject));
                return (dnd, move, line, aim);
            }
            GameObject sword = Make("Sword");
            sword.AddComponent<Text>().text = "drag onto an enemy";
            // Only the drag component is kept for the sword's handle.
            EnableDragAndDrop drag = Drag(sword, -20f).Item1;

            // ---- tutorials: first-run hints (SimpleTutorial, tap Hint to hide), and the panel GameManager.EnableTutorial opens
            // (UITuto pages; the drag tutorial and its steps) ----
            GameObject hint = At(Make("Hint", canvas), 0f, -100f);
            hint.AddComponent<BoxCollider2D>();
            GameObject hint2 = Word("Hint2", hint, WordingId.TutorialActionPoint, false).gameObject;
            // Hint1 (drag and drop) comes first and Hint2 (action points) second; the button on
            // Hint2 ends the hints.
            SimpleTutorial hints = Add<SimpleTutorial>(hint, ("m_EnableDragAndDrop", drag), ("m_StepTutorial", new[] { Word("Hint1", hint, WordingId.TutorialDragnDrop, false).gameObject, hint2 }));
            Button("HintOk", hint2, hints.EndTutorial);
            GameObject tuto = Make("TutoPanel", canvas, null, false);
            Set(game, "m_TutoObject", tuto);
            GameObject pages = Make("TutoPages", tuto);
            Animator pagesAnimator = pages.AddComponent<Animator>();
            // Tuto1 + i gives Tuto1 and the next three enum values, for pages Tuto1 to Tuto4.
            for (int i = 0; i < 4; i++) Word("Tuto" + (i + 1), pages, WordingId.Tuto1 + i);
            UITuto uiTuto = Add<UITuto>(tuto);
            Button("TutoNext", tuto, () => uiTuto.NextTrigger(pagesAnimator));
            Button("TutoPrev", tuto, () => uiTuto.PreviousTrigger(pagesAnimator));
            Button("TutoClose", tuto, () => uiTuto.CLose(tuto));
            // The drag tutorial is its own handle (its drag enabled by Tutorial when pressed); Tutorial reads the drag's target on release.
            GameObject tutoDrag = Make("TutoDrag", tuto);
            Tutorial dragTuto = tutoDrag.AddComponent<Tutorial>();
            (EnableDragAndDrop tutoDnd, MouseMove2D tutoMove, GameObject tutoLine, GameObject tutoAim) = Drag(tutoDrag, -40f);
            // The tutorial's drag starts disabled.
            tutoDnd.enabled = false;
            GameObject hand = Make("Hand", tutoDrag);
            WordingId[] stepWords = { WordingId.TutorialDragnDrop, WordingId.TutorialTurnEnemy, WordingId.TutorialActionPoint, WordingId.Tuto3,
                WordingId.TutorialActionPointTurn, WordingId.Tuto4 };
            // Six steps, TutoStep1 to TutoStep6, of which only the first starts shown.
            GameObject[] tutoSteps = stepWords.Select((w, i) => Word("TutoStep" + (i + 1), tutoDrag, w, i == 0).gameObject).ToArray();
            // The two dummies are totems under the tutorial panel: Dummy1 at x 40 and Dummy2 at x
            // 60 on y -40, with life 15, attack 0 and 9 turns, tagged "Enemy".
            foreach ((string field, object value) in new (string, object)[] { ("m_enableDragAndDrop", tutoDnd), ("m_enableMouseMove2D", tutoMove),
                ("m_handIconAnimator", hand.AddComponent<Animator>()), ("m_handIconSpriteRenderer", hand.AddComponent<SpriteRenderer>()),
                ("m_EnemyTutorial", new[] { 1, 2 }.Select(i =>
                    EnemyOn(At(Make("Dummy" + i, tuto, "Enemy"), 20f * i + 20f, -40f), StatID.totem, 15, 0, 9, ("m_noAttack", true)).gameObject).ToArray()), ("m_Setp", tutoSteps), ("m_curveLine", tutoLine), ("m_LinePoint", tutoAim) })
                Set(dragTuto, field, value);
            UnityEngine.Events.UnityAction[] nextSteps = { dragTuto.StepThree, dragTuto.StepFour, dragTuto.StepFive, dragTuto.StepSix };
            // Button TutoOk(i + 2) sits on step i + 1 and calls the i-th action: TutoOk2 on
            // TutoStep2 calls StepThree, and TutoOk5 on TutoStep5 calls StepSix. TutoStep1 and
            // TutoStep6 get no button.
            for (int i = 0; i < 4; i++) Button("TutoOk" + (i + 2), tutoSteps[i + 1], nextSteps[i]);

            // ---- fx ----
            GameObject fade = Make("Fade", canvas);
            // Two hidden slash fx under the feedback manager.
            Set(feedback, "m_FeedBackSlash", Hidden(feedback.gameObject, "Slash1", "Slash2"));
            Set(feedback, "m_FeedBackHeal", Make("HealFx", feedback.gameObject, null, false));
            // RobeLife is the only fx made with a Rigidbody2D.
            Set(feedback, "m_FxRobeLife", Fx("RobeLife", true)); Set(feedback, "m_FxStealGold", Make("StealFx", feedback.gameObject, null, false));
            Set(feedback, "m_GoldBarAnim", gold.gameObject.AddComponent<Animator>()); Set(feedback, "m_FxInvoke", Fx("InvokeFx"));
            Set(feedback, "m_FxSmoke", Fx("Smoke")); Set(feedback, "m_FadeAnimator", fade.AddComponent<Animator>());
            Set(feedback, "m_FxMobAttack", Fx("AttackBoostFx")); Set(feedback, "m_AnimBlindness", Make("Blindness", canvas).AddComponent<Animator>());
            Set(feedback, "m_MissFeedBack", Fx("Miss"));
            // These two are public fields, set directly instead of through Set.
            feedback.m_cam = cam;
            feedback.m_fighCam = fightCam.transform;
        }
    }
}
