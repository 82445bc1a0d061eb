using System.Collections.Generic;
using System.Linq;
using ActionPoint;
using Ennemy;
using Fight;
using Interface;
using Play;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // New run, continue, attack, action points, enemy turns and potion played through the host's "Map2", then the
    // fight's rules: priority, blindness, dodge, crit, shield, bleed.
    public class FightTests
    {
        // ---- helpers ----

        static PlayerData P => PlayerData.Instance;

        /// <summary>
        /// Destroyed or empty slots are dropped through Unity's bool conversion.
        /// </summary>
        static EnnemyClass[] Enemies => FightManager.Instance.Ennemy.Where(e => e).ToArray();

        /// <summary>
        /// Matched by prefix because instances carry "(Clone)".
        /// </summary>
        static EnnemyClass First(string name) => Enemies.First(e => e.name.StartsWith(name));

        static string Text(string name) => Session.Find<Text>(name)?.text;

        static string Shown(EnnemyClass e, string field) => SceneKit.Get<Text>(e, field).text;

        // Lit gems on the HUD.
        static int Lit => Enumerable.Range(1, 5).Count(i => Host.Find("Gem" + i) != null);

        static int PA => PAManager.Instance.GetActionPoint;

        // The host's name for this enemy: "Crab#2" is the second crab standing.
        static string Spec(EnnemyClass e)
        {
            // Active objects are counted with or without "(Clone)", in scene order. The index is
            // 1-based, so an object that is not found gives "#0".
            string name = e.name.Replace("(Clone)", "");
            List<GameObject> same = EngineHost.SceneObjects().Where(g => g && g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")).ToList();
            return name + "#" + (same.IndexOf(e.gameObject) + 1);
        }

        /// <summary>
        /// The default 3-second wait lets the whole turn, including the enemies' replies, play out.
        /// </summary>
        static string Tap(Session s, EnnemyClass e, float wait = 3f) => s.Do("click " + Spec(e), "wait " + wait);

        static string Drag(Session s, EnnemyClass e, float wait = 3f) => s.Do("drag Sword " + Spec(e), "wait " + wait);

        /// <summary>
        /// Positive for damage taken, negative for a heal.
        /// </summary>
        static int Lost(ACharacter c, System.Action act)
        {
            int life = c.Life;
            act();
            return life - c.Life;
        }

        // A hit of this much damage takes 85 % to 115 % of it.
        static void Hit(int damage, int lost) => Assert.InRange(lost, (int)(damage * 0.85f), (int)(damage * 1.15f));

        /// <summary>
        /// Private table of the loot for each level. Tests overwrite its entries to force what an
        /// island draws.
        /// </summary>
        static List<GenericLootDropTableGameObject> Levels => SceneKit.Get<List<GenericLootDropTableGameObject>>(GameManager.Instance, "m_Levels");

        static GameObject GroupPrefab(string name) => Levels.SelectMany(l => l.m_EnnemyGroup).Select(g => g.item).First(g => g.name == name);

        static GenericLootDropItemGameObject Loot(GameObject item, float weight) => new GenericLootDropItemGameObject { item = item, probabilityWeight = weight };

        // A new run from the menu (intro seen), up to the first island's fight.
        static Session NewRun(int seed)
        {
            Session s = new Session(seed);
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Start", "wait 2", "click Play", "wait 3");
            return s;
        }

        static Session Continued(string relics, params (string key, int value)[] prefs)
        {
            Session s = new Session();
            Session.Prefs(prefs.Append(("Continu", 1)).Append(("intro", 1)).ToArray());
            if (relics != null) PlayerPrefs.SetString("Relics", relics);
            s.Do("click Start", "wait 3");
            return s;
        }

        // The first island of a new run, its table holding the named group only, until the fight is on.
        static Session Island(string group, System.Action before = null)
        {
            Session s = new Session();
            // The group is replaced before the 2-second wait draws the island, and Hold runs after
            // it, so that the drawn enemies exist.
            EngineHost.LoadScene(3);
            Levels[0].m_EnnemyGroup = new List<GenericLootDropItemGameObject> { Loot(GroupPrefab(group), 1f) };
            before?.Invoke();
            s.Do("wait 2");
            Hold();
            return s;
        }

        // No one dodges or crits; the enemies neither act nor die.
        static void Hold()
        {
            // Life 1000 keeps every hit from killing, and a counter of 99 never fills.
            P.Esquive = P.Crit = 0;
            foreach (EnnemyClass e in Enemies)
            {
                SceneKit.Set(e, "m_PourcentageEsquive", 0);
                SceneKit.Set(e, "m_Crit", 0);
                SceneKit.Set(e, "m_NbBeforeAttack", 99);
                e.MaxLife = 1000;
                e.Life = 1000;
            }
        }

        // The enemy acts at the next player attack.
        static void Ready(EnnemyClass e) => e.CurrentTurn = e.NbBeforeAttack - 1;

        static void Skill(EnnemyClass e, string skill) => SceneKit.Set(e.SkillManager, "m_Skills", new List<string> { skill });

        // A turn where no one is hit: a blind player's tap misses.
        static void Pass(Session s, EnnemyClass on)
        {
            P.IsBlind = true;
            Tap(s, on);
        }

        static void KillAll(Session s)
        {
            // Capped at 40 drags so a fight that never ends fails the test instead of looping.
            for (int i = 0; i < 40 && Enemies.Length > 0; i++) Drag(s, Enemies[0]);
        }

        // ---- new run ----

        [Fact]
        public void ANewRunStartsTheFirstIslandsFightAtTheMinimumLuck()
        {
            using (Session s = NewRun(2))
            {
                EnnemyClass[] enemies = Enemies;
                Assert.InRange(enemies.Length, 2, 3);
                Assert.Equal(enemies.Length, enemies.Select(e => e.transform.parent).Distinct().Count());
                foreach (EnnemyClass e in enemies)
                {
                    // The maximum life is exclusive.
                    Assert.InRange(e.Life, SceneKit.Get<int>(e, "m_LifeMin"), SceneKit.Get<int>(e, "m_LifeMax") - 1);
                    int d = e.SkillManager.Damage;
                    // Example: damage 10 shows "8 - 11", that is (int)8.5 and (int)11.5. The
                    // counter text stays empty before the first attack.
                    Assert.Equal(((int)(d * 0.85f) + " - " + (int)(d * 1.15f), ""), (Shown(e, "m_UiAttack"), Shown(e, "m_UiNbBeforeAttack")));
                }
                // "8 - 11" is the 85 % to 115 % range of a weapon hit of 10.
                Assert.Equal(("Map2", "100 / 100", "8 - 11", 0), (EngineHost.ActiveScene, Text("Life"), Text("Attack"), Lit));
                Drag(s, enemies[0]);
                // After an attack, each counter shows the turns left before that enemy strikes.
                foreach (EnnemyClass e in Enemies) Assert.Equal((e.NbBeforeAttack - e.CurrentTurn).ToString(), Shown(e, "m_UiNbBeforeAttack"));
            }

            // An event island drawn by weight (the group weighs nothing): its event, no fight.
            using (Session s = new Session())
            {
                EngineHost.LoadScene(3);
                GameObject heal = SceneKit.Get<GameObject[]>(EventManager.Instance, "m_EventIsland")[0];
                // A weight of 0 is never drawn, so the heal island is always drawn.
                Levels[0].m_EnnemyGroup = new List<GenericLootDropItemGameObject> { Loot(GroupPrefab("Crab+Crab"), 0f), Loot(heal, 1f) };
                P.MinLuck = 4;
                s.Do("wait 2");
                Assert.Equal(4, GameManager.Instance.Luck);
                Assert.NotNull(Host.Find("HealIsland"));
                Assert.Empty(Enemies);
            }
        }

        // ---- continue ----

        [Fact]
        public void AContinuedRunComesBackAsSavedAndSailsToTheSavedIsland()
        {
            // Saved on sailing on, continued at the next launch.
            using (Session s = NewRun(4))
            {
                KillAll(s);
                GameObject chest = GameObject.FindWithTag("Chest");
                // Whether a chest or a relic choice appears depends on the seed, so each is
                // handled only when shown.
                if (chest != null) s.Do("click " + chest.name.Replace("(Clone)", ""), "wait 3", "click TakeGold", "wait 3");
                if (Host.Find("RelicCards") != null) s.Do("click Relic1", "click Confirm1", "wait 3");
                s.Do("click NextIsland", "wait 3");
                object Run() => (P.Life, P.MaxLife, P.Coin, P.Inventory.NbPotions, GameManager.Instance.CurrentLevel, GameManager.Instance.Luck);
                object saved = Run();
                // A new seed is used so that only the save can bring the same values back.
                s.Restart(5);
                s.Do("click Start", "wait 3");
                Assert.Equal(saved, Run());
                // The gems and the companion are not saved: a continued run starts at 2 gems
                // maximum and 0 lit.
                Assert.Equal(("Map2", 2, 0, null), (EngineHost.ActiveScene, PAManager.Instance.MaxPa, Lit, P.Companion));
                Assert.True(Enemies.Length > 0 || Host.Find("Talk") != null);
            }

            // After the first boss, with the parrot and two relics (the life relic's bonus is in the saved max life).
            using (Continued("DodgeHat,LifeRelic", ("PLife", 70), ("PMaxLife", 120), ("PFixedDegat", 5), ("Potion", 2), ("GameLevel", 2),
                ("Gold", 55), ("Luck", 3), ("IndexCarte", 1), ("Parrot", 1)))
            {
                Assert.Equal((70, 120, 5, 2, 55, 3, 2), (P.Life, P.MaxLife, P.PassiveAttaque, P.Inventory.NbPotions, P.Coin, GameManager.Instance.Luck, GameManager.Instance.CurrentLevel));
                Assert.Equal((3, "song0", 15), (PAManager.Instance.MaxPa, Session.Find<AudioSource>("Song").clip.name, P.Esquive));
                Assert.NotNull(Host.Find("ZoneAttack"));
                Assert.NotNull(P.Companion);
                Assert.Equal("DodgeHat,LifeRelic", PlayerRelicManager.Instance.ToString());
                foreach (EnnemyClass e in Enemies)
                    Assert.InRange(e.Life, (int)(SceneKit.Get<int>(e, "m_LifeMin") * 1.05f * 1.05f), (int)(SceneKit.Get<int>(e, "m_LifeMax") * 1.05f * 1.05f));
            }

            // After the second boss, no relic: two more gems, the card, the second song.
            using (Continued(null, ("PLife", 140), ("PMaxLife", 150), ("GameLevel", 9), ("IndexCarte", 2)))
            {
                Assert.Equal((9, 4, "song1"), (GameManager.Instance.CurrentLevel, PAManager.Instance.MaxPa, Session.Find<AudioSource>("Song").clip.name));
                Assert.NotNull(Host.Find("ZoneAttack"));
                Assert.Empty(PlayerRelicManager.Instance.Relics);
            }
        }

        // ---- attack ----

        [Fact]
        public void ATapOrADragHitsTheEnemyForTheWeaponsDamageAndTheLastDeathFindsTheTreasure()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            // At 25 life, two hits of at most 11 leave the enemy standing.
            a.Life = b.Life = 25;
            // Two tables: clearing the first starts a new fight, and clearing the second leads to
            // the treasure.
            SceneKit.Set(FightManager.Instance, "m_NbTable", 2);
            Hit(10, Lost(a, () => Tap(s, a, 1.2f)));
            Hit(10, Lost(b, () => Drag(s, b)));
            Assert.Equal((2, 2, 2), (a.CurrentTurn, b.CurrentTurn, Lit));
            // The two gems are spent on the shield so that the reset at the next table can be
            // checked.
            s.Do("click Shield");

            // A death is counted; the enemy leaves the fight, its body a moment later.
            Assert.Equal(-1, StatManager.instance.GetStatValue(StatID.crabe));
            while (a.Life > 0) Drag(s, a, 1.2f);
            Assert.Equal(1, StatManager.instance.GetStatValue(StatID.crabe));
            Assert.Equal(new[] { b }, Enemies);
            s.Do("wait 1");
            // Unity's bool conversion: the body has been destroyed.
            Assert.False(a);

            // The last of the first table: on to a new fight, gems and shield reset; of the last: the treasure.
            while (b.Life > 0) Drag(s, b, 1.2f);
            s.Do("wait 3");
            Assert.Equal(2, Enemies.Length);
            Assert.Equal((0, 0, 0), (PA, Lit, P.Defense));
            Assert.Null(GameObject.FindWithTag("Chest"));
            KillAll(s);
            s.Do("wait 5");
            Assert.True(GameObject.FindWithTag("Chest") != null || Host.Find("ChoicePanel") != null);
        }

        // ---- action points ----

        [Fact]
        public void AttacksEarnGemsThatPayForTheAttackBuffAndTheShield()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            // The third attack earns no gem, because a new run holds at most 2.
            for (int i = 0; i < 3; i++) Drag(s, a);
            Assert.Equal((2, 2), (PA, Lit));

            // The buff: a gem, the next attack doubled, earning no gem; it stacks, a third refused without a gem.
            s.Do("click AttackBuff");
            Assert.Equal((1, 1, 2), (PA, Lit, P.PaMultiplicateur));
            Hit(20, Lost(b, () => Drag(s, b)));
            Assert.Equal((1, 1), (PA, P.PaMultiplicateur));
            Drag(s, b);
            // The two accepted clicks multiply the multiplier: 1 × 2 × 2 = 4. The third click is
            // refused with no gem left.
            s.Do("click AttackBuff", "click AttackBuff", "click AttackBuff");
            Assert.Equal((0, 0, 4), (PA, Lit, P.PaMultiplicateur));

            // The shield: refused with one gem; with two, +40 defense that takes the next strike whole.
            Drag(s, b);
            Drag(s, b);
            // With one gem the shield is refused, so the gem stays and the defense stays at 0.
            s.Do("click Shield");
            Assert.Equal((1, 0), (PA, P.Defense));
            Drag(s, b);
            s.Do("click Shield");
            Assert.Equal((0, 0, 40), (PA, Lit, P.Defense));
            Ready(a);
            // The 40 defense takes the whole strike and is then used up.
            Assert.Equal((0, 0), (Lost(P, () => Drag(s, b)), P.Defense));
        }

        [Fact]
        public void AThirdStackOrTheZoneCardMakesTheNextTapHitTheNeighboursToo()
        {
            using Session s = Island("Bat+Crab+Crab");
            // Sorted by spawn point so that e[1] sits between its neighbours e[0] and e[2].
            EnnemyClass[] e = Enemies.OrderBy(x => x.transform.parent.name).ToArray();
            PAManager.Instance.WinGem();
            int[] Struck(string buffs, int tapped)
            {
                // These drags fill the gems. The life snapshot is taken after them, so their
                // damage is not counted.
                for (int i = 0; i < 3; i++) Drag(s, e[2]);
                s.Do(buffs.Split(',').Select(b => "click " + b).ToArray());
                int[] life = e.Select(x => x.Life).ToArray();
                Tap(s, e[tapped]);
                return e.Select((x, i) => life[i] - x.Life).ToArray();
            }

            // Two stacks: the tapped enemy only, four times the attack; three: with its neighbours, eight times.
            int[] lost = Struck("AttackBuff,AttackBuff", 1);
            // Two stacks: 10 × 4 = 40, on the tapped enemy alone.
            Hit(40, lost[1]);
            Assert.Equal((0, 0), (lost[0], lost[2]));
            // Three stacks: 10 × 8 = 80 on each of the three.
            foreach (int l in Struck("AttackBuff,AttackBuff,AttackBuff", 1)) Hit(80, l);

            // The zone card (won at the first boss): three gems, the attack doubled, a zone attack.
            InterfaceManager.Instance.ActiveCarte(0);
            // Tapping e[0] also hits its only neighbour e[1], for 20 each, and leaves e[2]
            // untouched.
            lost = Struck("ZoneAttack", 0);
            Hit(20, lost[0]);
            Hit(20, lost[1]);
            Assert.Equal(0, lost[2]);

            // Refused with fewer than three gems: the next tap hits the tapped enemy alone.
            Drag(s, e[2]);
            s.Do("click ZoneAttack");
            // A refused click costs nothing: the one gem from the drag is still lit.
            Assert.Equal((1, 1), (PA, Lit));
            int[] before = e.Select(x => x.Life).ToArray();
            Tap(s, e[1]);
            Assert.Equal((0, 0), (before[0] - e[0].Life, before[2] - e[2].Life));
        }

        // ---- enemy turns ----

        [Fact]
        public void AnEnemyWhoseCounterIsFullWarnsThenStrikes()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            // A counter of 3: the second attack shows the warning, and the third brings the
            // strike.
            SceneKit.Set(a, "m_NbBeforeAttack", 3);
            int life = P.Life;
            Drag(s, b);
            Assert.Null(Host.Find("CrabReady"));
            Drag(s, b);
            Assert.NotNull(Host.Find("CrabReady"));

            // Its counter full: the warning, no cards, the enemies out of reach; then the strike.
            Drag(s, b, 0.5f);
            Assert.Equal((null, false, life), (Host.Find("FightCards"), a.GetComponent<Collider2D>().enabled, P.Life));
            s.Do("wait 1");
            Hit(a.SkillManager.Damage, life - P.Life);
            Assert.Equal(0, a.CurrentTurn);
            s.Do("wait 1.5");
            Assert.NotNull(Host.Find("FightCards"));
            Assert.True(a.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void EnemySkillsHealBoostInvokeAndBuffTheirSide()
        {
            using Session s = Island("Totem+Crab+Crab");
            EnnemyClass totem = First("Totem"), a = First("Crab");
            // Each turn the totem's only skill is set and readied, and a blind tap lets the turn
            // pass without a hit.
            void Turn(string skill) { Skill(totem, skill); Ready(totem); Pass(s, totem); }

            // Heal: a wounded ally gets its heal back; boost: the counters one more step.
            totem.SkillManager.HealValue = 15;
            a.Life = 980;
            Turn("Heal");
            // 980 + 15.
            Assert.Equal(995, a.Life);
            int turn = a.CurrentTurn;
            Turn("Boost");
            // The pass itself advances the counter by one step and the boost by one more.
            Assert.Equal(turn + 2, a.CurrentTurn);

            // Invoke: a crabling at the free spawn point; none when the four are taken.
            Turn("Invoke");
            Assert.Equal("3", First("Crabling").transform.parent.name);
            // Hold again so that the new crabling neither acts nor dies.
            Hold();
            Turn("Invoke");
            // All four spawn points are taken, so the second invoke adds no one.
            Assert.Equal(4, Enemies.Length);

            // Buff attack: damage tripled for the next strike only (the totem, who cannot strike, is no target: again).
            Dictionary<EnnemyClass, int> damage = Enemies.ToDictionary(e => e, e => e.SkillManager.Damage);
            // The target is random and the totem is never chosen, so the skill is retried up to 10
            // times until someone is buffed.
            for (int i = 0; i < 10 && !Enemies.Any(e => e.BuffedAttack); i++) Turn("BuffAttack");
            EnnemyClass buffed = Assert.Single(Enemies, e => e.BuffedAttack);
            Ready(buffed);
            Hit(3 * damage[buffed], Lost(P, () => Pass(s, totem)));
            Assert.Equal((false, damage[buffed]), (buffed.BuffedAttack, buffed.SkillManager.Damage));

            Turn("BuffDefense");
            Assert.Single(Enemies, e => e.BuffedDefense);
        }

        [Fact]
        public void AVampireHealsByItsBiteAndTheDeadSkeletonRisesAgain()
        {
            using (Session s = Island("Spider+Bat+Pirate"))
            {
                EnnemyClass spider = First("Spider");
                spider.Life = 500;
                Ready(spider);
                Hit(spider.SkillManager.Damage, Lost(P, () => Drag(s, First("Bat"))));
                // The bite heals half of InitDamage, rounded down; for example, 15 gives +7.
                Assert.Equal(500 + spider.SkillManager.InitDamage * 50 / 100, spider.Life);

                // A bite with blindness that the player dodges gives no life.
                Skill(spider, "BlindnessPlusAttack");
                P.Esquive = 100;
                Ready(spider);
                Assert.Equal(0, Lost(P, () => Drag(s, First("Bat"))));
                Assert.Equal(500 + spider.SkillManager.InitDamage * 50 / 100, spider.Life);
            }

            using (Session s = Island("Skeleton+Skeleton"))
            {
                EnnemyClass skeleton = Enemies[0], other = Enemies[1];
                Transform spot = skeleton.transform.parent;
                skeleton.Life = 1;
                // At 1 life the skeleton dies into bones at the same spawn point.
                Drag(s, skeleton);
                EnnemyClass bones = First("Bones");
                Assert.Equal((spot, 2), (bones.transform.parent, Enemies.Length));
                // Bones whose counter fills rise again as a skeleton at full life.
                Ready(bones);
                Drag(s, other);
                EnnemyClass risen = Enemies.Single(e => e != other);
                Assert.StartsWith("Skeleton", risen.name);
                Assert.Equal((spot, risen.MaxLife), (risen.transform.parent, risen.Life));
            }
        }

        [Fact]
        public void TheWeaponsEffectTurnsAHitIntoItsSkill()
        {
            using Session s = Island("Bat+Crab+Crab");
            EnnemyClass bat = First("Bat"), a = First("Crab"), b = Enemies.Last();
            Item.Weapon sword = P.Inventory.Weapon;
            P.WeaponEffect = 100;
            void Effect(string name) => SceneKit.Set(sword, "m_EffetName", name);

            // Stun: the hit, and its counter skips this turn.
            Effect("Stuned");
            int turn = a.CurrentTurn, other = b.CurrentTurn;
            Hit(10, Lost(a, () => Tap(s, a)));
            // The stunned crab's counter stays where it was while the other crab advances by one.
            Assert.Equal((turn, other + 1), (a.CurrentTurn, b.CurrentTurn));

            Effect("DecreaseAttack");
            int damage = b.SkillManager.Damage;
            Tap(s, b);
            // Halved, rounded down.
            Assert.Equal(damage / 2, b.SkillManager.Damage);

            // Execute: above 20 % of its life a plain hit; under, death.
            Effect("Execute");
            Hit(10, Lost(a, () => Tap(s, a)));
            // 199 of a maximum of 1000 is under the 20 % line of 200.
            a.Life = 199;
            Tap(s, a);
            Assert.DoesNotContain(a, Enemies);

            // Replace: one of the weapon's monsters in its place; an invocation is only hit.
            Effect("ReplaceMonster");
            EnnemyClass prefab = Levels.SelectMany(l => l.m_EnnemyGroup).Select(g => g.item.GetComponent<EnnemyGroup>()).Where(g => g != null)
                .SelectMany(g => g.GetEnnemy()).First(e => e.name == "Crabling");
            SceneKit.Set(sword.SkillManager, "m_InvokeMonsters", new[] { prefab });
            Transform spot = b.transform.parent;
            Tap(s, b);
            EnnemyClass crabling = First("Crabling");
            Assert.Equal(spot, crabling.transform.parent);
            SceneKit.Set(crabling, "m_Life", 20); // a hit, whatever its roll, leaves it standing
            Hit(10, Lost(crabling, () => Tap(s, crabling)));
            Assert.True(crabling);

            // A miss takes the effect back: the next hit is plain.
            Effect("Stuned");
            SceneKit.Set(bat, "m_PourcentageEsquive", 100);
            Tap(s, bat);
            P.WeaponEffect = 0;
            SceneKit.Set(bat, "m_PourcentageEsquive", 0);
            Tap(s, bat, 0.1f);
            Assert.Null(Host.Find("BatStunned"));
        }

        [Fact]
        public void TheParrotStrikesARandomEnemyWhenItsCountRunsOut()
        {
            using Session s = Island("Crab+Crab", () => P.GetCompanion().SetActive(true));
            EnnemyClass a = Enemies[0], b = Enemies[1];
            int count = P.Companion.CurrentTurn;
            Assert.InRange(count, 2, 3);
            for (int i = 1; i < count; i++) Drag(s, a);
            int lost = 2000 - a.Life - b.Life;
            Assert.InRange(lost, 8 * (count - 1), 11 * (count - 1));
            Drag(s, a);
            // The last drag of the count adds the parrot's strike to the player's hit: 8 + 6 to 11
            // + 9.
            Assert.InRange(2000 - a.Life - b.Life - lost, 8 + 6, 11 + 9);
            // After striking, the parrot draws a new count of 2 or 3.
            Assert.InRange(P.Companion.CurrentTurn, 2, 3);
        }

        [Fact]
        public void ThePlayersDeathStartsTheGameOver()
        {
            using Session s = Island("Crab+Crab");
            PlayerPrefs.SetInt("Continu", 1);
            P.Life = 1;
            Ready(Enemies[0]);
            Drag(s, Enemies[1]);
            // Death slows time to 0.3 and clears Continu, so the run can no longer be continued.
            Assert.Equal((0.3f, 0), (Time.timeScale, PlayerPrefs.GetInt("Continu")));
            s.Do("wait 6");
            Assert.NotNull(Host.Find("GameOverPanel"));
        }

        // ---- potion ----

        [Fact]
        public void APotionHealsItsShareOfTheMaxLifeForAGem()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0];
            P.Inventory.NbPotions = 2;
            Drag(s, a);

            // At full life nothing; else 30 % of the max life, never past it, for a potion and a gem; the button rests 2 s.
            s.Do("click Potion");
            // At full life the potion is refused: neither a potion nor the gem is spent.
            Assert.Equal((2, 1), (P.Inventory.NbPotions, PA));
            P.Life = 50;
            // 30 % of a maximum of 100 is 30, taking life from 50 to 80.
            Assert.Contains("+ Hit: +30", s.Do("click Potion"));
            Assert.Equal((80, 1, 0, "1"), (P.Life, P.Inventory.NbPotions, PA, Text("Potions")));
            Drag(s, a, 0.5f);
            // 0.5 seconds after the last potion the button is still resting.
            Assert.StartsWith("error", s.Do("click Potion"));
            P.Life = 95;
            // Together with the earlier 0.5 seconds this makes 2 seconds. 95 + 30 is capped at
            // 100.
            s.Do("wait 1.5", "click Potion");
            Assert.Equal((100, 0), (P.Life, P.Inventory.NbPotions));

            // No potion, or no gem: nothing.
            P.Life = 50;
            Drag(s, a);
            // No potion is left, so life stays at 50 and the gem stays.
            s.Do("click Potion");
            Assert.Equal((50, 1), (P.Life, PA));
            P.Inventory.NbPotions = 1;
            // The buff spends the only gem, so the potion is refused.
            s.Do("click AttackBuff", "click Potion");
            Assert.Equal((50, 1, 0), (P.Life, P.Inventory.NbPotions, PA));
        }

        // ---- the gems on the HUD (InterfaceManager) ----

        [Fact]
        public void AnEventIslandAfterAFightPutsOutTheGemsLeftLit()
        {
            using Session s = Island("Crab+Crab");
            GameObject island = Levels.SelectMany(l => l.m_EnnemyGroup).Select(g => g.item).First(g => g.GetComponent<EventIsland>());
            // The next level draws only the event island.
            Levels[1].m_EnnemyGroup = new List<GenericLootDropItemGameObject> { Loot(island, 1f) };
            foreach (EnnemyClass e in Enemies) e.Life = 1;
            MissionTests.Fight(s);
            Assert.Equal(2, Lit);
            s.Do("click Chest", "wait 1", "click TakeGold", "wait 1", "click NextIsland", "wait 4");
            Assert.NotNull(Session.The<EventIsland>());
            Assert.Equal((0, 0), (PA, Lit));
        }

        // ---- the rules ----

        [Fact]
        public void PriorityRefusesATapWhileAHigherEnemyLivesUnlessThePlayerIgnoresIt()
        {
            using Session s = Island("Totem+Crab+Crab");
            EnnemyClass totem = First("Totem"), crab = First("Crab");
            Assert.Contains("+ PriorityError: " + WordingManager.Instance.GetWord(WordingId.ErrorText), Tap(s, crab));
            // A refused tap does nothing: no damage, no turn and no gem.
            Assert.Equal((1000, 0, 0, 0), (crab.Life, crab.CurrentTurn, totem.CurrentTurn, PA));

            // A drag ignores it (and the miss checks), so does the crystal ball (CantPrio); the totem dead, none comes first.
            Hit(10, Lost(crab, () => Drag(s, crab)));
            P.CantPrio = true;
            Hit(10, Lost(crab, () => Tap(s, crab)));
            P.CantPrio = false;
            totem.Life = 0;
            // Gives the totem's death time to take it out of the fight.
            s.Do("wait 1.5");
            Hit(10, Lost(crab, () => Tap(s, crab)));
        }

        [Fact]
        public void BlindnessMakesTheNextAttackMissAndIsCuredByIt()
        {
            using Session s = Island("Bat+Crab+Crab");
            EnnemyClass bat = First("Bat"), crab = First("Crab");
            void BatTurn(string skill) { Skill(bat, skill); Ready(bat); Drag(s, crab); }

            // The next tap misses, counts as a turn and cures it.
            BatTurn("Blindness");
            Assert.True(P.IsBlind);
            int turn = crab.CurrentTurn;
            Assert.Equal((0, false, turn + 1), (Lost(crab, () => Tap(s, crab)), P.IsBlind, crab.CurrentTurn));

            Hit(bat.SkillManager.Damage, Lost(P, () => BatTurn("BlindnessPlusAttack")));
            Assert.True(P.IsBlind);
            P.IsBlind = false;

            // An enemy blinded by the sword: its next strike misses and cures it (so does a blind player's drag).
            SceneKit.Set(P.Inventory.Weapon, "m_EffetName", "BlindnessPlusAttack");
            P.WeaponEffect = 100;
            Hit(10, Lost(crab, () => Tap(s, crab)));
            Assert.True(crab.IsBlind);
            P.WeaponEffect = 0;
            Skill(crab, "Attack");
            Ready(crab);
            Assert.Equal((0, false), (Lost(P, () => Drag(s, bat)), crab.IsBlind));

            // The eye patch (CantBlind), or the shield, keeps the player's sight.
            P.CantBlind = true;
            BatTurn("Blindness");
            Assert.False(P.IsBlind);
            P.CantBlind = false;
            s.Do("click Shield");
            BatTurn("Blindness");
            // The shield blocks the blindness, and the defense stays at 40 because this skill does
            // not strike.
            Assert.Equal((false, 40), (P.IsBlind, P.Defense));
        }

        [Fact]
        public void ADodgeOrTooLittlePowerIsAMissAndThePlayerDodgesToo()
        {
            using Session s = Island("Totem+Crab+Crab");
            EnnemyClass totem = First("Totem"), crab = First("Crab");
            // Lets taps on the crab go through while the totem lives.
            P.CantPrio = true;

            // A dodge: a miss, yet a turn and a gem.
            SceneKit.Set(crab, "m_PourcentageEsquive", 100);
            Tap(s, crab);
            Assert.Equal((1000, 1, 1), (crab.Life, crab.CurrentTurn, PA));

            // The totem (min power 1): a plain tap misses, a buffed one hits.
            Assert.Equal(0, Lost(totem, () => Tap(s, totem)));
            s.Do("click AttackBuff");
            Hit(20, Lost(totem, () => Tap(s, totem)));

            P.Esquive = 100;
            Ready(crab);
            Assert.Equal(0, Lost(P, () => Drag(s, totem)));
        }

        [Fact]
        public void ACritDoublesTheHitOfThePlayerOfHisWeaponAndOfTheEnemy()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            P.Crit = 100;
            Hit(20, Lost(a, () => Tap(s, a)));
            P.Crit = 0;
            SceneKit.Set(P.Inventory.Weapon, "m_Critical", 100);
            Hit(20, Lost(b, () => Drag(s, b)));
            SceneKit.Set(a, "m_Crit", 100);
            Ready(a);
            Hit(2 * a.SkillManager.Damage, Lost(P, () => Drag(s, b)));
        }

        [Fact]
        public void AnEnemysShieldTakesOneHitWholeAndBreaks()
        {
            using Session s = Island("BigPirate+Mage");
            EnnemyClass pirate = First("BigPirate");
            Assert.True(pirate.BuffedDefense);
            Assert.Equal((0, false), (Lost(pirate, () => Tap(s, pirate)), pirate.BuffedDefense));
            Hit(10, Lost(pirate, () => Tap(s, pirate)));
        }

        [Fact]
        public void ABleedTakesATenthOfTheMaxLifeOnTheTurnAfter()
        {
            using Session s = Island("Crab+Pirate");
            EnnemyClass crab = First("Crab"), pirate = First("Pirate");
            P.MaxLife = 150;
            P.Life = 150;
            Ready(pirate);
            Hit(pirate.SkillManager.Damage, Lost(P, () => Drag(s, crab)));
            // 150 / 10 = 15, taken on the second attack after the strike only.
            Assert.Equal(new[] { 0, 15, 0 }, Enumerable.Range(0, 3).Select(i => Lost(P, () => Drag(s, crab))));
        }
    }
}
