/*
 * Builds the game scene's prefabs in code and returns them as plain objects and lists for
 * GameScene to wire into its managers. Enemies returns a Bestiary whose members feed the other
 * builders. Levels packs groups of them into weighted loot tables, and EventIslands uses the
 * Pirate and Crab as toll fighters. MakeRelics and Weapons both take the Crabling as an enemy to
 * summon or swap in. EventIslands must run after Enemies and before Levels, which mixes its
 * islands into the level tables, while ArgCall lets the islands' buttons call a named one-argument
 * method through reflection at click time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Chest;
using Ennemy;
using Fight;
using Game;
using Item;
using Player;
using UnityEngine;
using UnityEngine.UI;
using static Play.SceneKit;
using Anim = FeedBack.Animation.Animation;
using GScene = Game.Scene;

namespace Play
{
    // The game scene's prefabs (assets): enemies and their groups, bosses, levels, event islands, chests, relics, weapons, fx.
    public static class GamePrefabs
    {
        // ---- small shapes ----

        public static GameObject At(GameObject go, float x, float y)
        {
            // Overwrites x and y, forces z to 0 and returns the same object, so it can wrap a
            // creation call, as in At(Prefab(name), 50f, 40f).
            go.transform.position = new Vector3(x, y, 0f);
            return go;
        }

        // Sounds (PlayerAudio) played by events of the object's clips; each clip slot holds one named clip.
        public static PlayerAudio Sounds(GameObject go, params (string trigger, string method)[] events)
        {
            // Every public field of PlayerAudio is filled through reflection below, so a clip
            // field added to PlayerAudio gets a clip with no change here.
            PlayerAudio audio = Add<PlayerAudio>(go);
            audio.sourceAudio = go.AddComponent<AudioSource>();
            foreach (FieldInfo f in typeof(PlayerAudio).GetFields())
            {
                // An AudioClip field gets a new clip named after the field, and an AudioClip[]
                // field gets a one-element array of such a clip; fields of other types are left as
                // they are.
                if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, new AudioClip { name = f.Name });
                if (f.FieldType == typeof(AudioClip[])) f.SetValue(audio, new[] { new AudioClip { name = f.Name } });
            }
            // Each (trigger, method) pair is passed on with 0.1 as its third value, e.g.
            // ("touched", "Hitted") becomes ("touched", "Hitted", 0.1f); with no pairs an empty
            // array is passed.
            Clips(go, events.Select(e => (e.trigger, e.method, 0.1f)).ToArray());
            return audio;
        }

        // ---- enemies ----

        // An enemy prefab tagged "Enemy": EnnemyClass + SkillManager + BoxCollider2D, its texts (NAMELife, NAMEAttack, NAMETurns,
        // NAMEReady, NAMEShield, NAMEStunned), a chrono animator whose "Chrono" clip calls UpdateUIChrono, and its own animator.
        // Extra fields go to the SkillManager when it has them, else to the EnnemyClass.
        public static EnnemyClass Enemy(string name, StatID stat, int life, int attack, int turns, params (string field, object value)[] extra) =>
            EnemyOn(Prefab(name, "Enemy"), stat, life, attack, turns, extra);

        /// <summary>
        /// Works on an existing object, so callers can build an enemy on something Enemy did not
        /// make, as GameScene does for its tutorial dummies; every label name starts with go.name,
        /// e.g. "Crab" gives CrabLife, CrabAttack and CrabTurns.
        /// </summary>
        public static EnnemyClass EnemyOn(GameObject go, StatID stat, int life, int attack, int turns, params (string field, object value)[] extra)
        {
            string name = go.name;
            // Only the presence of an m_Doublecase entry counts, not its value; such enemies
            // (BigPirate, KingCrab, Tiki, Ghost) get a 30-wide collider instead of 12.
            bool big = extra.Any(e => e.field == "m_Doublecase");
            go.AddComponent<BoxCollider2D>().size = new Vector2(big ? 30f : 12f, 12f);
            // Called with no events, this is the enemy's own animator, stored below as
            // m_AnimController.
            Animator animator = Clips(go);
            // The chrono animator sits on a child named Chrono; that child also gets an Animation
            // pointing back at the enemy further down.
            Animator chrono = Clips(Make("Chrono", go), ("Chrono", "UpdateUIChrono", 0.3f));
            // The ready label starts hidden and gets its own Animator; its object is stored as
            // m_UISpriteAttack.
            GameObject ready = Label(name + "Ready", go, "strikes next turn", false).gameObject;
            ready.AddComponent<Animator>();
            GameObject shield = Label(name + "Shield", go, "shielded", false).gameObject;
            // The max stats use integer math, base * 13 / 10 + 1: the Crab with life 20 and attack
            // 4 gets life 20 to 27 and attack 4 to 6 (52 / 10 = 5, plus 1), and the Totem's attack
            // 0 still gets a max of 1.
            EnnemyClass enemy = Add<EnnemyClass>(go, ("m_Graphics", Make("Graphics", go)), ("m_Life", life), ("m_MaxLife", life), ("m_NbBeforeAttack", turns),
                ("m_AnimController", animator), ("m_UiLife", Label(name + "Life", go)), ("m_UiAttack", Label(name + "Attack", go)),
                ("m_UiNbBeforeAttack", Label(name + "Turns", go)), ("m_FloatTextPosition", Make("FloatText", go)),
                ("m_AttackMin", attack), ("m_AttackMax", attack * 13 / 10 + 1), ("m_LifeMin", life), ("m_LifeMax", life * 13 / 10 + 1),
                ("m_AttackPercent", 5f), ("m_LifePercent", 5f), ("m_UISpriteAttack", ready), ("m_DeathSprite", Make("Dead", go, null, false)),
                ("m_AnimChrono", chrono), ("m_Shield", shield), ("m_ShieldAnim", shield.AddComponent<Animator>()), ("m_EffectPosition", Make("Effect", go)),
                ("m_BleedAnimation", Make("Bleed", go, null, false)), ("m_CriticAnimation", Make("Crit", go, null, false)),
                ("m_FxStuned", Label(name + "Stunned", go, "stunned", false).gameObject), ("m_FxBlind", Make("Blind", go).AddComponent<Animator>()),
                ("m_FeedBackPrio", Make("First", go, null, false)), ("m_IDEnnemy", stat), ("m_Crit", 5));
            // Both the chrono child and the root carry an Animation whose m_Enemi is this enemy,
            // so clip events on either object can reach it.
            Add<Anim>(chrono.gameObject, ("m_Enemi", enemy));
            // The SkillManager is added after the EnnemyClass but before the extras are applied,
            // because the loop below tests each extra name against it.
            SkillManager skills = Add<SkillManager>(go, ("m_Character", go));
            Add<Anim>(go, ("m_Enemi", enemy));
            // Extras are set after every default above, so an extra naming a field already set
            // here replaces that default.
            foreach ((string field, object value) in extra)
                Set(Field(skills, field) != null ? skills : enemy, field, value);
            // (a clip event named "Attack" would call EnnemyClass.Attack: enemies' strike sound is only the Tiki's)
            Sounds(go, ("attack", stat == StatID.tiki ? "TikiBossAttack" : "Hitted"), ("touched", "Hitted"),
                ("dead", stat == StatID.crabe || stat == StatID.roiCrabe ? "Crabdeath" : "HumanDeath"));
            return enemy;
        }

        // A boss: Boss (boss flag and song), its name, and the clip of its death calling the end of the boss fight.
        static EnnemyClass BossOf(EnnemyClass enemy, WordingId? name, string endEvent)
        {
            // Set after Enemy has applied its extras, so m_Type Boss replaces any type passed as
            // an extra field.
            enemy.gameObject.AddComponent<Boss>();
            Set(enemy, "m_Type", EnemyType.Boss);
            // A null name skips the name label, as for the Tiki; otherwise the label is named
            // after the enemy, e.g. KingCrabName.
            if (name != null) Word(enemy.name + "Name", enemy.gameObject, name.Value);
            // The end event joins the "dead" clip at 0.8; null adds nothing, as for the Tiki and
            // the Ghost.
            if (endEvent != null) Clips(enemy.gameObject, ("dead", endEvent, 0.8f));
            return enemy;
        }

        /// <summary>
        /// The group's name joins its members' names, e.g. Group(b.Crab, b.Crab) is "Crab+Crab";
        /// the same prefab may sit twice in m_enemy, and each call makes a new group object even
        /// for the same members.
        /// </summary>
        static GameObject Group(params EnnemyClass[] enemies)
        {
            GameObject go = Prefab(string.Join("+", enemies.Select(e => e.name)));
            Add<EnnemyGroup>(go, ("m_enemy", enemies.ToList()));
            return go;
        }

        /// <summary>
        /// Holds one prefab per enemy kind, filled by Enemies; Tentacle2 is not kept here and is
        /// reachable only through the Kraken's Tentacles.
        /// </summary>
        public class Bestiary
        {
            public EnnemyClass Crab, Crabling, Pirate, BigPirate, Bat, Spider, Mage, Totem, Skeleton, Bones, Siren, KingCrab, Tiki, Kraken, Tentacle, Ghost;
        }

        /// <summary>
        /// Order matters: the Crabling is made before the Totem and King Crab that summon it, the
        /// Tentacle before the Kraken, and the Skeleton before the Bones that point back to it.
        /// </summary>
        public static Bestiary Enemies()
        {
            Bestiary b = new Bestiary();
            b.Crab = Enemy("Crab", StatID.crabe, 20, 4, 2);
            b.Crabling = Enemy("Crabling", StatID.crabe, 10, 2, 2, ("m_Type", EnemyType.Invocation));
            b.Pirate = Enemy("Pirate", StatID.pirate, 30, 6, 3, ("m_HasBleed", true));
            b.BigPirate = Enemy("BigPirate", StatID.grosPirate, 60, 10, 4, ("m_Doublecase", true), ("m_BeginWithShield", true), ("m_HasBuffAttack", true));
            b.Bat = Enemy("Bat", StatID.chauveSouris, 15, 3, 2, ("m_BlindnessPlusAttack", true), ("m_PourcentageEsquive", 20));
            b.Spider = Enemy("Spider", StatID.araigne, 25, 5, 3, ("m_HasVampiric", true), ("m_Vampiric", 50));
            b.Mage = Enemy("Mage", StatID.mage, 25, 4, 3, ("m_HasHeal", true), ("m_Heal", 15), ("m_HasBoost", true));
            b.Totem = Enemy("Totem", StatID.totem, 40, 0, 2, ("m_noAttack", true), ("m_HasInvoke", true), ("m_InvokeMonsters", new[] { b.Crabling }),
                ("m_HasBoost", true), ("m_Priority", 1), ("m_MinPowerValue", 1), ("m_Type", EnemyType.Invoker));
            b.Skeleton = Enemy("Skeleton", StatID.squelette, 30, 7, 3, ("m_HasRevive", true));
            b.Bones = Enemy("Bones", StatID.squelette, 12, 0, 2, ("m_noAttack", true), ("m_IsFinalReviveForm", true), ("m_RevivePrefab", b.Skeleton));
            // The Skeleton's SkillManager names Bones as m_DeadPrefab while Bones names the
            // Skeleton as m_RevivePrefab; this cycle can only be closed once both exist.
            Set(b.Skeleton.GetComponent<SkillManager>(), "m_DeadPrefab", b.Bones);
            b.Siren = Enemy("Siren", StatID.sirene, 30, 6, 3, ("m_HasBuffDefense", true), ("m_HasBlindness", true), ("m_PourcentageEsquive", 10));
            b.KingCrab = BossOf(Enemy("KingCrab", StatID.roiCrabe, 120, 10, 3, ("m_Doublecase", true), ("m_HasInvoke", true),
                ("m_InvokeMonsters", new[] { b.Crabling }), ("m_HasHeal", true), ("m_Heal", 20)), WordingId.Kingcrab, "EndBoss1");
            // The Tiki stays on its island when it dies (EnnemyClass calls Animation.EndBossFinal): the player sails on to the next island.
            b.Tiki = BossOf(Enemy("Tiki", StatID.tiki, 150, 10, 3, ("m_Doublecase", true), ("m_DontDestroyOnDie", true), ("m_HasBuffAttack", true), ("m_HasBlindness", true)), null, null);
            // PlayerDontMove is added with no fields here, unlike the Ghost's, which sets m_Win.
            Add<PlayerDontMove>(b.Tiki.gameObject);
            // Tentacle and the Tentacle2 made below differ only in their turn count, 2 against 3,
            // and both use the Totem's StatID.
            b.Tentacle = Enemy("Tentacle", StatID.totem, 50, 7, 2, ("m_Type", EnemyType.Invocation), ("m_Priority", 1));
            b.Kraken = BossOf(Enemy("Kraken", StatID.craken, 200, 12, 4), WordingId.Kraken, "EndBoss2");
            Add<Kraken>(b.Kraken.gameObject, ("Tentacles", new[] { b.Tentacle.gameObject, Enemy("Tentacle2", StatID.totem, 50, 7, 3, ("m_Type", EnemyType.Invocation), ("m_Priority", 1)).gameObject }));
            // The last guardian's death wins the game (PlayerDontMove with Win).
            b.Ghost = BossOf(Enemy("Ghost", StatID.sendMan, 250, 14, 3, ("m_Doublecase", true), ("m_HasBlindness", true),
                ("m_HasVampiric", true), ("m_Vampiric", 30)), WordingId.Ghost, null);
            Add<PlayerDontMove>(b.Ghost.gameObject, ("m_Win", true));
            return b;
        }

        // ---- levels: 4 acts of 3 islands and a boss; the last entry only follows the final boss ----
        public static List<GenericLootDropTableGameObject> Levels(Bestiary b, GameObject[] events)
        {
            // Each act lists three regular groups, and every regular level of that act draws from
            // the same three.
            GameObject[][] acts =
            {
                new[] { Group(b.Crab, b.Crab), Group(b.Crab, b.Pirate), Group(b.Bat, b.Crab, b.Crab) },
                new[] { Group(b.Pirate, b.Pirate), Group(b.Spider, b.Bat, b.Pirate), Group(b.Totem, b.Crab, b.Crab) },
                new[] { Group(b.Skeleton, b.Skeleton), Group(b.BigPirate, b.Mage), Group(b.Siren, b.Spider, b.Bat) },
                new[] { Group(b.BigPirate, b.BigPirate), Group(b.Skeleton, b.Siren, b.Totem), Group(b.BigPirate, b.Mage, b.Pirate) },
            };
            // Indexed by act: acts 0 and 2 offer two boss groups, one of them with an escort,
            // while acts 1 and 3 offer a single group.
            GameObject[][] bosses =
            {
                new[] { Group(b.KingCrab), Group(b.KingCrab, b.Crab) }, new[] { Group(b.Tiki) },
                new[] { Group(b.Kraken), Group(b.Kraken, b.Crabling) },
                new[] { Group(b.Ghost) },
            };
            // levels.Count doubles as the index of the next table, naming its decor and choosing
            // its dialogue.
            List<GenericLootDropTableGameObject> levels = new List<GenericLootDropTableGameObject>();
            // Each call appends exactly one loot table; the act only tints its decor.
            void Level(int act, IEnumerable<GameObject> groups, IEnumerable<GameObject> islands)
            {
                GameObject decor = Prefab("Decor" + levels.Count);
                // Red rises by 0.1 per act: act 0 gives (0.5, 0.6, 0.8) and act 3 gives (0.8, 0.6,
                // 0.8).
                Add<ChangeAmbiantColor>(decor, ("m_Color", new Color(0.5f + act * 0.1f, 0.6f, 0.8f)));
                // Three palm children, made with the false flag used for objects that start
                // hidden.
                for (int i = 0; i < 3; i++) Make("Palm" + i, decor, null, false);
                decor.AddComponent<EnableRandomSprite>();
                // Groups weigh 10 and event islands 3 in the same m_EnnemyGroup list: three groups
                // and four islands make 30 + 12 = 42, so each group has weight 10 in 42 and each
                // island 3 in 42. Each table gets its own decor at weight 1 and no chests.
                GenericLootDropTableGameObject table = new GenericLootDropTableGameObject
                {
                    m_EnnemyGroup = groups.Select(g => Loot(g, 10f)).Concat(islands.Select(g => Loot(g, 3f))).ToList(),
                    m_Chest = new List<GenericLootDropItemGameObject>(),
                    m_IslandList = new List<GenericLootDropItemGameObject> { Loot(decor, 1f) },
                };
                // The dialogue is picked by name: the first table gets S1 and the 17th S17, so the
                // cap at 19 is not reached by these tables. Enum.Parse throws if DialogueId has no
                // member of that name.
                Set(table, "m_DialID", System.Enum.Parse<DialogueId>("S" + System.Math.Min(levels.Count + 1, 19)));
                levels.Add(table);
            }
            // Four acts of three regular levels and one boss level give 16 tables, indices 0 to
            // 15.
            for (int act = 0; act < 4; act++)
            {
                for (int i = 0; i < 3; i++)
                    Level(act, acts[act], act == 0 && i == 0 ? new GameObject[0] : events);
                // Boss levels never include event islands.
                Level(act, bosses[act], new GameObject[0]);
            }
            // The 17th table, index 16, reuses act 3's groups and tint; GameScene sets
            // GameManager's m_MaxLevel from this list's count.
            Level(3, acts[3], events);
            return levels;
        }

        /// <summary>
        /// Weights are relative to the other entries of the same list, not percentages.
        /// </summary>
        static GenericLootDropItemGameObject Loot(GameObject item, float weight) => new GenericLootDropItemGameObject { item = item, probabilityWeight = weight };

        // ---- event islands (EventManager's list, by IndexEvent: 0 heal, 1 toll, 2 parrot, 3 chest island) ----
        // Their buttons call the island's methods, with the argument a Unity persistent listener would carry (ArgCall).
        public static GameObject[] EventIslands(Bestiary b)
        {
            // Every island sits at (50, 40) with an empty background list; the caller's fields are
            // set after m_IndexEvent, so they could override it.
            GameObject Island(string name, int index, params (string field, object value)[] fields)
            {
                GameObject go = At(Prefab(name), 50f, 40f);
                EventIsland e = Add<EventIsland>(go, ("m_IndexEvent", index), ("m_Background", new GameObject[0]));
                foreach ((string field, object value) in fields) Set(e, field, value);
                // The chest island (index 3) returns here without the collider, the "?" marker and
                // the m_Button container the other islands get.
                if (index == 3) return go;
                go.AddComponent<BoxCollider2D>().size = new Vector2(10f, 10f);
                Set(e, "m_UiInterrogation", Label("Talk", go, "?").gameObject);
                // m_Button is a hidden container, and Choice makes each button as its child.
                Set(e, "m_Button", Make("Choice", go, null, false));
                return go;
            }
            // Each line's object is hidden and stored in m_Dialogue in the order passed.
            EventIsland Lines(GameObject island, params Text[] lines)
            {
                EventIsland e = island.GetComponent<EventIsland>();
                Set(e, "m_Dialogue", lines.Select(l => { l.gameObject.SetActive(false); return l.gameObject; }).ToArray());
                return e;
            }
            // Each (method, arg) pair adds one more ArgCall to the button and registers its Call,
            // so they fire in the order listed; with no pairs the button has no listener, and the
            // caller adds one.
            Button Choice(string name, EventIsland e, params (string method, object arg)[] calls)
            {
                Button button = Make(name, Get<GameObject>(e, "m_Button")).AddComponent<Button>();
                foreach ((string method, object arg) in calls)
                    button.onClick.AddListener(Add<ArgCall>(button.gameObject, ("m_Target", e), ("m_Method", method),
                        ("m_Object", arg as GameObject), ("m_Number", arg is GameObject ? 0f : System.Convert.ToSingle(arg))).Call);
                return button;
            }

            // The heal island charges 30 gold.
            GameObject heal = Island("HealIsland", 0, ("m_Heal", true), ("m_NumberOfGoldTaxed", 30));
            EventIsland h = Lines(heal, Word("HealOffer", heal, WordingId.EventIslandHealDialogue1), Word("HealDone", heal, WordingId.EventIslandHealDialogue2),
                Word("HealNoGold", heal, WordingId.EventIslandHealDialogue3));
            // RestoreLife takes no argument, so it is added as a plain listener instead of through
            // ArgCall.
            Choice("Heal", h).onClick.AddListener(h.RestoreLife);
            // Two ArgCalls fire in order: DisableGameObject on the island's button container, then
            // LeaveIsland with 0.5 converted to its parameter type.
            Choice("Leave", h, ("DisableGameObject", Get<GameObject>(h, "m_Button")), ("LeaveIsland", 0.5f));

            // The toll island charges 40 gold, and its m_PrefabPirate holds the Bestiary's Pirate
            // and Crab objects.
            GameObject toll = Island("TollIsland", 1, ("m_TaxeGold", true), ("m_NumberOfGoldTaxed", 40), ("m_RaquetIsland", true), ("m_FightForPass", true),
                ("m_PrefabPirate", new[] { b.Pirate.gameObject, b.Crab.gameObject }));
            EventIsland t = Lines(toll, Label("TollAsk", toll, "Pay 40 gold to pass, or fight!"), Label("TollNoGold", toll, "No gold? Then fight!"),
                Label("TollFight", toll, "To arms!"));
            Choice("Pay", t).onClick.AddListener(t.Pay);
            Choice("Fight", t).onClick.AddListener(t.RefuseFight);

            GameObject parrot = Island("ParrotIsland", 2);
            GameObject bubble = Make("Bubble", parrot);
            // Puts each parrot line on the speech bubble instead of the island root.
            Text Line(string name, WordingId id) => Word(name, bubble, id);
            EventIsland p = Lines(parrot, Line("ParrotAsk", WordingId.EventIslandParrotDialogue1), Line("ParrotSwamp", WordingId.EventIslandMaraisParrotDialogue),
                Line("ParrotJungle", WordingId.EventIslandJungleParrotDialogue), Line("ParrotThanks", WordingId.EventIslandParrotDialogue2),
                Line("ParrotGold", WordingId.EventIslandParrotDialogue3), Line("ParrotJoins", WordingId.EventIslandParrotDialogue4),
                Line("ParrotRefused", WordingId.EventIslandParrotDialogue5));
            // Give k potions: the reply of index k-1 (thanks, 100 gold, the parrot joins once EventManager's count is reached).
            Button[] gives = Enumerable.Range(0, 3).Select(i => Choice("Give" + (i + 1), p, ("ChangeIndexPotion", i), ("TakeOfPotion", i + 1), ("DisableGameObject", Get<GameObject>(p, "m_Button")))).ToArray();
            // Example: Give2 carries ChangeIndexPotion(1), TakeOfPotion(2) and
            // DisableGameObject(button container). All three start non-interactable, and the same
            // array goes to the island below.
            foreach (Button give in gives) give.interactable = false;
            Choice("Refuse", p).onClick.AddListener(p.Refuse);
            Set(p, "m_leonButton", gives);
            Set(p, "m_leonButtonGo", gives.Select(g => g.gameObject).ToArray());
            // Leon's and Wilson's labels each get an Animator that is stored on the island, and
            // the bubble's own Animator is stored as m_BulleDialogue.
            Set(p, "m_AnimatorLeon", Label("Leon", parrot, "Leon the sailor").gameObject.AddComponent<Animator>());
            Set(p, "m_AnimatorWilson", Label("Wilson", parrot, "Wilson the parrot").gameObject.AddComponent<Animator>());
            Set(p, "m_BulleDialogue", bubble.AddComponent<Animator>());

            // The island's chest is a separate prefab, with a collider, an animator and a gold
            // range of 10 to 30, listed in the chest island's m_Chest.
            GameObject chest = Prefab("IslandChest");
            chest.AddComponent<BoxCollider2D>().size = new Vector2(8f, 8f);
            chest.AddComponent<Animator>();
            Add<TreasurIslandEvent>(chest, ("m_MinGold", 10), ("m_MaxGold", 30));
            Label("IslandChestSign", chest, "a chest");
            GameObject chests = Island("ChestIsland", 3, ("m_IsChestIsland", true), ("m_Chest", new[] { chest }));
            Label("ChestIslandSign", chests, "Chests everywhere!");
            // The chest spawn point sits at world x 110, 60 units to the right of the island's x
            // of 50.
            Set(chests.GetComponent<EventIsland>(), "m_ChestSpawn", At(Make("ChestSpawn", chests), 110f, 40f).transform);
            // Each island's array position equals its m_IndexEvent, so reordering the array breaks
            // that match.
            return new[] { heal, toll, parrot, chests };
        }

        // ---- treasure chests tagged "Chest": normal, relic, boss; their "open" clip calls EndOpenChestAnimation ----
        public static GameObject[] Chests()
        {
            // The three chests differ only in name and sign text and all share the "Chest" tag;
            // GameScene gives the first, the normal chest, to FightManager.
            return new[] { ("Chest", "a chest"), ("RelicChest", "a relic chest"), ("BossChest", "the boss chest") }.Select(c =>
            {
                GameObject go = Prefab(c.Item1, "Chest");
                go.AddComponent<BoxCollider2D>().size = new Vector2(10f, 10f);
                // The "open" clip gets two events: EndOpenChestAnimation at 0.6 here, and the
                // Addchest sound at 0.1 through Sounds.
                Clips(go, ("open", "EndOpenChestAnimation", 0.6f));
                Add<Anim>(go);
                Add<ChestClass>(go);
                Sounds(go, ("open", "Addchest"));
                Label(c.Item1 + "Sign", go, c.Item2);
                return go;
            }).ToArray();
        }

        // ---- relics: GameItem + Relic + one ARelic each (tagged "Item" for the shop's Trader) ----
        public class Relics
        {
            /// <summary>
            /// All holds every relic, and each relic is also in exactly one of the three rarity
            /// lists.
            /// </summary>
            public List<Relic> All = new List<Relic>(), Common = new List<Relic>(), Rare = new List<Relic>(), Boss = new List<Relic>();
        }

        /// <summary>
        /// The polymorph enemy becomes the poissonPourri relic's m_MonsterPrefab; GameScene passes
        /// the Crabling.
        /// </summary>
        public static Relics MakeRelics(EnnemyClass polymorph)
        {
            Relics r = new Relics();
            (GScene, GameEvent, bool, bool) once = (GScene.Treasure, GameEvent.LootRelic, true, false), use = (GScene.Treasure, GameEvent.LootRelic, true, true);
            (GScene, GameEvent, bool, bool) On(GScene scene, GameEvent evt) => (scene, evt, false, false);
            // once and use fire in the Treasure scene on LootRelic as single use, and use is also
            // consumable; On gives a repeating, non-consumable trigger on the given scene and
            // event. The price follows rarity: 60 for common, 120 for rare, 200 for any other.
            void R<T>(ItemName id, Rarity rarity, (GScene scene, GameEvent evt, bool single, bool consumable) when, params (string field, object value)[] fields) where T : ARelic
            {
                // Each relic prefab is named by its ItemName and tagged "Item".
                GameObject go = Prefab(id.ToString(), "Item");
                Add<GameItem>(go, ("m_Id", Inventory.RelicID), ("m_ItemId", id), ("m_Quantity", 1), ("m_Price", rarity == Rarity.Common ? 60 : rarity == Rarity.Rare ? 120 : 200));
                Relic relic = Add<Relic>(go, ("m_Rarity", rarity), ("m_IsUnique", true), ("m_Sprite", Make("Sprite", go)));
                // The trigger tuple goes onto the ARelic subclass first, and the extra fields are
                // set after it.
                T effect = Add<T>(go, ("m_Screen", when.scene), ("m_Event", when.evt), ("m_IsSingleUse", when.single), ("m_isConsomable", when.consumable));
                foreach ((string field, object value) in fields) Set(effect, field, value);
                r.All.Add(relic);
                (rarity == Rarity.Common ? r.Common : rarity == Rarity.Rare ? r.Rare : r.Boss).Add(relic);
            }
            (GScene, GameEvent, bool, bool) attack = On(GScene.Fight, GameEvent.PlayerAttack), hit = On(GScene.Fight, GameEvent.MobAttack);
            // 48 relics follow: 21 common, 19 rare and 8 boss.
            R<MaxLife>(ItemName.LifeRelic, Rarity.Common, once, ("m_Value", 20), ("m_isPercent", false));
            R<GoldGain>(ItemName.GoldRelic, Rarity.Common, On(GScene.Treasure, GameEvent.GoldReceive), ("m_Percent", 50));
            R<CarteDeMembre>(ItemName.DiscountCard, Rarity.Common, once, ("m_Value", 15));
            R<Execute>(ItemName.ExecuteRelic, Rarity.Common, attack);
            R<Health>(ItemName.KrabbyPatty, Rarity.Common, use, ("m_HealthPercent", 20));
            R<Esquive>(ItemName.DodgeHat, Rarity.Common, once, ("m_EsquiveValue", 10));
            R<Esquive>(ItemName.chapeauGris, Rarity.Common, once, ("m_EsquiveValue", 10));
            R<PotionInventory>(ItemName.PotionBag, Rarity.Common, once, ("m_NbPotions", 1));
            R<Steal>(ItemName.ThiefHat, Rarity.Common, attack, ("m_MinCoin", 3), ("m_MaxCoin", 10), ("m_Percent", 30));
            R<Trader>(ItemName.TradeRelic, Rarity.Common, On(GScene.Shop, GameEvent.Enter), ("m_Percent", 20));
            R<Critique>(ItemName.cacheOeil, Rarity.Common, once, ("m_CritValue", 10));
            R<CarteDeMembre>(ItemName.carteMembre1, Rarity.Common, once, ("m_Value", 10));
            R<Health>(ItemName.conserve1, Rarity.Common, use, ("m_HealthPercent", 10));
            R<ConsumPotion>(ItemName.packPotion, Rarity.Common, use, ("m_NbPotion", 2));
            R<BagRandom>(ItemName.bagRandom, Rarity.Common, use);
            R<ArretePoisson>(ItemName.aretePoisson, Rarity.Common, use, ("m_PassiveAttack", 5));
            R<Damage>(ItemName.moustache, Rarity.Common, attack, ("m_Percent", 15));
            R<KitDeCrochetage>(ItemName.kitCrochettage, Rarity.Common, once, ("ValueGold", 20));
            R<Enclume>(ItemName.enclume, Rarity.Common, once, ("m_value", 10));
            R<EffectImmunity>(ItemName.chapeauBleu, Rarity.Common, hit, ("m_Effect", Effect.Blind));
            R<Polymorph>(ItemName.poissonPourri, Rarity.Common, attack, ("m_Chance", 15), ("m_MonsterPrefab", polymorph.gameObject));
            R<DoubleAttaque>(ItemName.BerserkerRelic, Rarity.Rare, On(GScene.Fight, GameEvent.UpdateLifeBar));
            R<DoubleAttaque>(ItemName.pendentifVengeur, Rarity.Rare, On(GScene.Fight, GameEvent.UpdateLifeBar));
            // The only trigger written out by hand: MobAttack in a fight, single use, not
            // consumable, at 100 percent.
            R<Dodge>(ItemName.SurviveRelic, Rarity.Rare, (GScene.Fight, GameEvent.MobAttack, true, false), ("m_Percent", 100));
            R<Health>(ItemName.ApothecaryRelic, Rarity.Rare, On(GScene.Fight, GameEvent.PlayerPotion), ("m_HealthPercent", 10));
            R<TurnDelay>(ItemName.SleeperRelic, Rarity.Rare, On(GScene.Fight, GameEvent.PlayerPotion));
            R<BouleDeCristale>(ItemName.BanishRelic, Rarity.Rare, once);
            R<CacheOeil>(ItemName.BlindnessRelic, Rarity.Rare, once);
            R<Health>(ItemName.KrabbyPattyPlus, Rarity.Rare, use, ("m_HealthPercent", 50));
            R<Health>(ItemName.CarribbeanSchnapps, Rarity.Rare, use, ("m_HealthPercent", 20));
            R<Health>(ItemName.burger, Rarity.Rare, use, ("m_HealthPercent", 30));
            R<MultiAttack>(ItemName.CrabPaw, Rarity.Rare, attack, ("m_Percent", 25));
            R<CarteDeMembre>(ItemName.carteMembre2, Rarity.Rare, once, ("m_Value", 20));
            R<CleShop>(ItemName.cleShop, Rarity.Rare, On(GScene.Shop, GameEvent.Enter));
            R<IncreaseMaxPotion>(ItemName.bagMoyen, Rarity.Rare, once, ("m_PotionValue", 5));
            R<PendentifTrefle>(ItemName.pendentifTrefle, Rarity.Rare, once);
            R<CollierMickey>(ItemName.collierMickey, Rarity.Rare, once);
            R<Boussole>(ItemName.boussole, Rarity.Rare, once);
            R<Execute>(ItemName.pendentifCrane, Rarity.Rare, attack);
            R<DoubleDamage>(ItemName.dice, Rarity.Rare, hit, ("m_Percent", 20));
            R<Damage>(ItemName.BlackbeardMustache, Rarity.Boss, attack, ("m_Percent", 30));
            R<Health>(ItemName.BlackbeardRugRelic, Rarity.Boss, On(GScene.Fight, GameEvent.LootItem), ("m_HealthPercent", 10));
            R<Esquive>(ItemName.SirenFin, Rarity.Boss, once, ("m_EsquiveValue", 15));
            // KrakenTentacle is the only relic that sets m_NbAttack.
            R<MultiAttack>(ItemName.KrakenTentacle, Rarity.Boss, attack, ("m_Percent", 50), ("m_NbAttack", 2));
            R<IncreaseMaxPotion>(ItemName.bagGrand, Rarity.Boss, once, ("m_PotionValue", 7));
            R<BoursePerce>(ItemName.boursePercee, Rarity.Boss, once);
            R<ReliqueBersek>(ItemName.chapeauBerserk, Rarity.Boss, once);
            R<RelicParot>(ItemName.rewardParot, Rarity.Boss, use);
            return r;
        }

        // ---- weapons: GameItem + Weapon + SkillManager + Relic + ReliqueSaveWeapon (brings the weapon back when a saved run loads) ----
        public static GameItem Weapon(GameObject go, ItemName id, WeaponId weapon, int rarity, int attack, int crit = 0, string effect = "", int chance = 0,
            params (string field, object value)[] skill)
        {
            // The tag is set on the caller's object, which is a prefab from Weapons or, for the
            // starting wood sword, a scene object.
            go.tag = "Item";
            // The price is 80 + 70 * rarity, giving 80, 150 and 220 for rarities 0, 1 and 2.
            GameItem item = Add<GameItem>(go, ("m_Id", Inventory.WeaponID), ("m_ItemId", id), ("m_Quantity", 1), ("m_Price", 80 + 70 * rarity), ("m_Type", ItemType.Weapon));
            // The SkillManager is made and filled first so that Weapon can hold it as
            // m_skillWeapon.
            SkillManager s = Add<SkillManager>(go);
            foreach ((string field, object value) in skill) Set(s, field, value);
            Add<Weapon>(go, ("m_skillWeapon", s), ("m_WeaponId", weapon), ("m_DefaultAttack", attack), ("m_AttackPerLevel", 2), ("m_Critical", crit),
                ("m_RarityIndex", rarity), ("m_PourcentageEffet", chance), ("m_EffetName", effect));
            Add<Relic>(go, ("m_Rarity", Rarity.Shop), ("m_IsUnique", true));
            // ReliqueSaveWeapon fires once on LootRelic in the Treasure scene, like the once
            // relics.
            Add<ReliqueSaveWeapon>(go, ("m_Screen", GScene.Treasure), ("m_Event", GameEvent.LootRelic), ("m_IsSingleUse", true));
            // The weapon index is the WeaponId's numeric value.
            Add<WeaponIndexPref>(go, ("m_WeaponIndex", (int)weapon));
            return item;
        }

        /// <summary>
        /// Returns three lists indexed by rarity 0, 1 and 2, with four weapons each; GameScene
        /// reads them as common, rare and epic.
        /// </summary>
        public static List<GameItem>[] Weapons(EnnemyClass crabling)
        {
            GameItem W(ItemName id, WeaponId w, int rarity, int attack, int crit = 0, string effect = "", int chance = 0, params (string, object)[] skill) =>
                Weapon(Prefab(id.ToString()), id, w, rarity, attack, crit, effect, chance, skill);
            // Both crab scepters share this one array as m_InvokeMonsters.
            EnnemyClass[] replace = { crabling };
            // The effect name and chance go to m_EffetName and m_PourcentageEffet, e.g. the
            // hachoir has "Stuned" at 15; weapons with no effect pass "" and 0.
            return new[]
            {
                new List<GameItem> { W(ItemName.woodsword2, WeaponId.woodsword2, 0, 14), W(ItemName.normalSword1, WeaponId.normalSword1, 0, 16, 5),
                    W(ItemName.normalSword2, WeaponId.normalSword2, 0, 18), W(ItemName.hachoir, WeaponId.hachoir, 0, 20, 0, "Stuned", 15) },
                new List<GameItem> { W(ItemName.bloodSword, WeaponId.bloodSword, 1, 22, 0, "", 0, ("m_HasVampiric", true), ("m_Vampiric", 20)),
                    W(ItemName.crabScepter1, WeaponId.crabScepter1, 1, 22, 0, "ReplaceMonster", 10, ("m_InvokeMonsters", replace)),
                    W(ItemName.pelle, WeaponId.pelle, 1, 24, 0, "DecreaseAttack", 20), W(ItemName.fleuret, WeaponId.fleuret, 1, 20, 15) },
                new List<GameItem> { W(ItemName.masterSword, WeaponId.masterSword, 2, 32), W(ItemName.executor, WeaponId.executor, 2, 30, 0, "Execute", 20),
                    W(ItemName.demonEdge, WeaponId.demonEdge, 2, 35, 0, "BlindnessPlusAttack", 20),
                    W(ItemName.crabScepter2, WeaponId.crabScepter2, 2, 30, 0, "ReplaceMonster", 20, ("m_InvokeMonsters", replace)) },
            };
        }

        // The potion sold in the shop (GameItem id 0).
        public static GameObject PotionItem()
        {
            GameObject go = Prefab("PotionItem", "Item");
            // Sold as a stack of 3 for 25 gold.
            Add<GameItem>(go, ("m_Id", Inventory.PotionID), ("m_ItemId", ItemName.Potion), ("m_Quantity", 3), ("m_Price", 25), ("m_Type", ItemType.Potion));
            return go;
        }

        // An fx prefab; the miss one is a text that reads "miss".
        public static GameObject Fx(string name, bool body = false)
        {
            GameObject go = Prefab(name);
            // body adds a Rigidbody2D, and only the name "Miss" gets a text.
            if (body) go.AddComponent<Rigidbody2D>();
            if (name == "Miss") go.AddComponent<Text>().text = "miss";
            return go;
        }
    }

    // A Unity persistent listener with a static argument: a button's onClick calls m_Method(argument) on m_Target
    // (an int, float or GameObject argument). Kept in prefabs, it is remapped to the clone by Instantiate as Unity's are.
    public class ArgCall : MonoBehaviour
    {
        [SerializeField] Component m_Target = null;
        [SerializeField] string m_Method = null;
        [SerializeField] GameObject m_Object = null;
        [SerializeField] float m_Number = 0f;

        public void Call()
        {
            // Picks the first public method with the stored name and exactly one parameter, in
            // GetMethods order; First throws if there is none.
            MethodInfo method = m_Target.GetType().GetMethods().First(m => m.Name == m_Method && m.GetParameters().Length == 1);
            System.Type type = method.GetParameters()[0].ParameterType;
            // A GameObject parameter receives m_Object, and any other type gets m_Number through
            // Convert.ChangeType, e.g. 2f becomes 2 for an int parameter.
            method.Invoke(m_Target, new[] { type == typeof(GameObject) ? m_Object : System.Convert.ChangeType(m_Number, type) });
        }
    }
}
