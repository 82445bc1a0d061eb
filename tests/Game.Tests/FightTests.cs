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
    // Jobs J8–J13 (new run, continue, the fight, action points, enemy turns, potion) played through the host's "Map2",
    // then the rules the fight rests on: priority, blindness, dodge, crit, shield, bleed.
    public class FightTests
    {
        // ---- helpers ----

        static PlayerData P => PlayerData.Instance;

        static EnnemyClass[] Enemies => FightManager.Instance.Ennemy.Where(e => e).ToArray();

        static string Text(string name) => Session.Find<Text>(name)?.text;

        static string Shown(EnnemyClass e, string field) => SceneKit.Get<Text>(e, field).text;

        // Lit gems on the HUD.
        static int Lit => Enumerable.Range(1, 5).Count(i => Host.Find("Gem" + i) != null);

        // The host's name for this enemy: "Crab#2" is the second crab standing.
        static string Spec(EnnemyClass e)
        {
            string name = e.name.Replace("(Clone)", "");
            List<GameObject> same = EngineHost.SceneObjects().Where(g => g && g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")).ToList();
            return name + "#" + (same.IndexOf(e.gameObject) + 1);
        }

        static string Tap(Session s, EnnemyClass e, float wait = 3f) => s.Do("click " + Spec(e), "wait " + wait);

        static string Drag(Session s, EnnemyClass e, float wait = 3f) => s.Do("drag Sword " + Spec(e), "wait " + wait);

        static List<GenericLootDropTableGameObject> Levels => SceneKit.Get<List<GenericLootDropTableGameObject>>(GameManager.Instance, "m_Levels");

        static GameObject GroupPrefab(string name) => Levels.SelectMany(l => l.m_EnnemyGroup).Select(g => g.item).First(g => g.name == name);

        static GenericLootDropItemGameObject Loot(GameObject item, float weight) => new GenericLootDropItemGameObject { item = item, probabilityWeight = weight };

        // A new run from the menu as a returning player (intro seen), up to the first island's fight.
        static Session NewRun(int seed = 1)
        {
            Session s = new Session(seed);
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Start", "wait 2", "click Play", "wait 3");
            return s;
        }

        // The game scene as a new run opens it, its first island's table holding the named group only (as the level's
        // designer would set it), played until the fight is on. No chance left in it: the player neither dodges nor crits,
        // the enemies neither dodge nor crit.
        static Session Island(string group, int seed = 1, System.Action before = null)
        {
            Session s = new Session(seed);
            EngineHost.LoadScene(3);
            Levels[0].m_EnnemyGroup = new List<GenericLootDropItemGameObject> { Loot(GroupPrefab(group), 1f) };
            before?.Invoke();
            s.Do("wait 2");
            P.Esquive = 0;
            P.Crit = 0;
            foreach (EnnemyClass e in Enemies) NoChance(e);
            return s;
        }

        static void NoChance(EnnemyClass e)
        {
            SceneKit.Set(e, "m_PourcentageEsquive", 0);
            SceneKit.Set(e, "m_Crit", 0);
        }

        // The enemy acts at the next player attack.
        static void Ready(EnnemyClass e) => e.CurrentTurn = e.NbBeforeAttack - 1;

        // The enemy does not act in this test.
        static void Calm(EnnemyClass e) => SceneKit.Set(e, "m_NbBeforeAttack", 99);

        // The enemy's turn is this skill only.
        static void Skill(EnnemyClass e, string skill) => SceneKit.Set(e.SkillManager, "m_Skills", new List<string> { skill });

        // The enemy stands a long fight.
        static void Tough(EnnemyClass e)
        {
            e.MaxLife = 1000;
            e.Life = 1000;
        }

        static int PA => PAManager.Instance.GetActionPoint;

        // The range of a hit of this much damage (85 % to 115 %).
        static (int, int) Range(int damage) => ((int)(damage * 0.85f), (int)(damage * 1.15f));

        static string RangeText(int damage) => Range(damage).Item1 + " - " + Range(damage).Item2;

        // A turn where the player hits no one: a blind player's tap misses (the enemies' counters go on all the same).
        static void Pass(Session s, EnnemyClass on)
        {
            P.IsBlind = true;
            Tap(s, on);
        }

        static EnnemyClass Prefab(string name) => Levels.SelectMany(l => l.m_EnnemyGroup).Select(g => g.item.GetComponent<EnnemyGroup>())
            .Where(g => g != null).SelectMany(g => g.GetEnnemy()).First(e => e.name == name);

        static EnnemyClass First(string name) => Enemies.First(e => e.name.StartsWith(name));

        static void KillAll(Session s)
        {
            for (int i = 0; i < 40 && Enemies.Length > 0; i++)
                Drag(s, Enemies[0]);
        }

        // ---- J8 new run ----

        [Fact]
        public void ANewRunStartsTheFirstIslandsFightAtTheMinimumLuck()
        {
            using (Session s = NewRun(2))
            {
                Assert.Equal("Map2", EngineHost.ActiveScene);
                Assert.Equal(P.MinLuck, GameManager.Instance.Luck);
                EnnemyClass[] enemies = Enemies;
                Assert.InRange(enemies.Length, 2, 3);
                Assert.Equal(enemies.Length, enemies.Select(e => e.transform.parent).Distinct().Count());
                foreach (EnnemyClass e in enemies)
                {
                    Assert.InRange(e.Life, SceneKit.Get<int>(e, "m_LifeMin"), SceneKit.Get<int>(e, "m_LifeMax") - 1);
                    Assert.Equal(e.MaxLife, e.Life);
                    Assert.Equal(e.Life.ToString(), Shown(e, "m_UiLife"));
                    int d = e.SkillManager.Damage;
                    Assert.Equal((int)(d * 0.85f) + " - " + (int)(d * 1.15f), Shown(e, "m_UiAttack"));
                    Assert.Equal("", Shown(e, "m_UiNbBeforeAttack"));
                }
                Assert.Equal("100 / 100", Text("Life"));
                Assert.Equal("8 - 11", Text("Attack"));
                Assert.Equal(0, Lit);

                // Its turns before attacking show from its first countdown.
                Drag(s, enemies[0]);
                foreach (EnnemyClass e in Enemies)
                    Assert.Equal((e.NbBeforeAttack - e.CurrentTurn).ToString(), Shown(e, "m_UiNbBeforeAttack"));
            }

            // An event island drawn first starts its event: no fight. The draw goes by weight (the group weighs nothing here).
            using (Session s = new Session())
            {
                EngineHost.LoadScene(3);
                GameObject heal = SceneKit.Get<GameObject[]>(EventManager.Instance, "m_EventIsland")[0];
                Levels[0].m_EnnemyGroup = new List<GenericLootDropItemGameObject> { Loot(GroupPrefab("Crab+Crab"), 0f), Loot(heal, 1f) };
                P.MinLuck = 4;
                s.Do("wait 2");
                Assert.Equal(4, GameManager.Instance.Luck);
                Assert.NotNull(Host.Find("HealIsland"));
                Assert.Equal("?", Text("Talk"));
                Assert.Empty(Enemies);
                Assert.NotNull(Host.Find("FightPanel"));
                Assert.Equal(0, Lit);
            }
        }

        // ---- J9 continue ----

        // Takes what the island left (a chest's gold, a relic card) and sails to the next island.
        static void LootAndSail(Session s)
        {
            GameObject chest = GameObject.FindWithTag("Chest");
            if (chest != null) s.Do("click " + chest.name.Replace("(Clone)", ""), "wait 3", "click TakeGold", "wait 3");
            if (Host.Find("RelicCards") != null) s.Do("click Relic1", "click Confirm1", "wait 3");
            s.Do("click NextIsland", "wait 3");
        }

        [Fact]
        public void AContinuedRunComesBackAsSavedAndSailsToTheSavedIsland()
        {
            using (Session s = NewRun(4))
            {
                KillAll(s);
                LootAndSail(s);
                Assert.Equal(1, PlayerPrefs.GetInt("Continu"));
                var saved = (P.Life, P.MaxLife, P.Coin, P.Inventory.NbPotions, GameManager.Instance.CurrentLevel, GameManager.Instance.Luck);
                Assert.Equal(1, saved.CurrentLevel);
                Assert.Equal(1, saved.Luck);
                Assert.Equal(2, PAManager.Instance.MaxPa);
                s.Restart(5);
                s.Do("click Start", "wait 3");
                Assert.Equal("Map2", EngineHost.ActiveScene);
                Assert.Equal(saved, (P.Life, P.MaxLife, P.Coin, P.Inventory.NbPotions, GameManager.Instance.CurrentLevel, GameManager.Instance.Luck));
                Assert.Equal((2, 0), (PAManager.Instance.MaxPa, Lit));
                Assert.Null(Host.Find("ZoneAttack"));
                Assert.Null(P.Companion);
                Assert.True(Enemies.Length > 0 || Host.Find("Talk") != null);
            }

            // A run saved after the first boss, with the parrot and two relics: the life relic's bonus is in the saved max life already.
            using (Session s = new Session())
            {
                foreach ((string key, int value) in new[] { ("Continu", 1), ("intro", 1), ("PLife", 70), ("PMaxLife", 120), ("PFixedDegat", 5), ("Potion", 2),
                    ("GameLevel", 2), ("Gold", 55), ("Luck", 3), ("IndexCarte", 1), ("Parrot", 1) })
                    PlayerPrefs.SetInt(key, value);
                PlayerPrefs.SetString("Relics", "DodgeHat,LifeRelic");
                s.Do("click Start", "wait 3");
                Assert.Equal((70, 120, 5, 2, 55, 3), (P.Life, P.MaxLife, P.PassiveAttaque, P.Inventory.NbPotions, P.Coin, GameManager.Instance.Luck));
                Assert.Equal(("70 / 120", "12 - 17", "2", "55", "Luck 3"), (Text("Life"), Text("Attack"), Text("Potions"), Text("Gold"), Text("Luck")));
                Assert.Equal(2, GameManager.Instance.CurrentLevel);
                Assert.Equal("Level 3", Text("Level"));
                Assert.Equal(3, PAManager.Instance.MaxPa);
                Assert.NotNull(Host.Find("GemSlot3"));
                Assert.NotNull(Host.Find("ZoneAttack"));
                Assert.Equal("song0", Session.Find<AudioSource>("Song").clip.name);
                Assert.NotNull(P.Companion);
                Assert.Equal("DodgeHat,LifeRelic", PlayerRelicManager.Instance.ToString());
                Assert.Equal(15, P.Esquive);
                foreach (EnnemyClass e in Enemies)
                    Assert.InRange(e.Life, (int)(SceneKit.Get<int>(e, "m_LifeMin") * 1.05f * 1.05f), (int)(SceneKit.Get<int>(e, "m_LifeMax") * 1.05f * 1.05f));
            }

            // Saved after the second boss, no parrot, no relic (the max life raised by a mission's reward, which is no relic):
            // two more gems, the card, the second song.
            using (Session s = new Session())
            {
                foreach ((string key, int value) in new[] { ("Continu", 1), ("intro", 1), ("PLife", 140), ("PMaxLife", 150), ("GameLevel", 9), ("IndexCarte", 2) })
                    PlayerPrefs.SetInt(key, value);
                s.Do("click Start", "wait 3");
                Assert.Equal((140, 150, 9, 4), (P.Life, P.MaxLife, GameManager.Instance.CurrentLevel, PAManager.Instance.MaxPa));
                Assert.NotNull(Host.Find("GemSlot4"));
                Assert.Null(Host.Find("GemSlot5"));
                Assert.NotNull(Host.Find("ZoneAttack"));
                Assert.Equal("song1", Session.Find<AudioSource>("Song").clip.name);
                Assert.Null(P.Companion);
                Assert.Empty(PlayerRelicManager.Instance.Relics);
            }
        }

        // ---- J10 attack ----

        [Fact]
        public void ATapOrADragHitsTheEnemyForTheWeaponsDamageAndTheLastDeathFindsTheTreasure()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            Calm(a);
            Calm(b);
            int life = a.Life;
            string shown = Tap(s, a, 1.2f);
            int hit = life - a.Life;
            Assert.InRange(hit, 8, 11);
            Assert.Contains("Hit: -" + hit, shown);
            Assert.Equal(a.Life.ToString(), Shown(a, "m_UiLife"));
            Assert.Equal(1, a.CurrentTurn);

            life = b.Life;
            Drag(s, b);
            Assert.InRange(life - b.Life, 8, 11);
            Assert.Equal((2, 2), (a.CurrentTurn, b.CurrentTurn));

            // A death is counted, the enemy leaves the fight and its body goes a moment later.
            Assert.Equal(-1, StatManager.instance.GetStatValue(StatID.crabe));
            while (a.Life > 0) Drag(s, a, 1.2f);
            Assert.Equal(1, StatManager.instance.GetStatValue(StatID.crabe));
            Assert.Equal(new[] { b }, Enemies);
            s.Do("wait 1");
            Assert.False(a);

            // The last one: the treasure of the island (a chest to open, or straight the choice of the next step).
            while (b.Life > 0) Drag(s, b, 1.2f);
            Assert.Empty(Enemies);
            s.Do("wait 5");
            Assert.True(GameObject.FindWithTag("Chest") != null || Host.Find("ChoicePanel") != null);
        }

        [Fact]
        public void WhenAnIslandHasAnotherTableThePlayerWalksOnToANewFight()
        {
            using Session s = Island("Crab+Crab");
            SceneKit.Set(FightManager.Instance, "m_NbTable", 2);
            foreach (EnnemyClass e in Enemies) Calm(e);
            Drag(s, Enemies[0]);
            Assert.Equal(1, Lit);
            Drag(s, Enemies[1]);
            s.Do("click Shield");
            Assert.Equal(40, P.Defense);
            EnnemyClass[] first = Enemies;
            foreach (EnnemyClass e in first)
                while (e.Life > 0) Drag(s, e, 1.2f);
            Assert.Empty(Enemies);
            s.Do("wait 3");
            Assert.Equal(2, Enemies.Length);
            Assert.DoesNotContain(Enemies, e => first.Contains(e));
            Assert.Equal((0, 0, 0), (PA, Lit, P.Defense));
            Assert.Null(Host.Find("Shielded"));
            Assert.Null(GameObject.FindWithTag("Chest"));
            Assert.False(PlayerAnimator.Instance.Animator.GetBool("walk"));
            KillAll(s);
            s.Do("wait 5");
            Assert.True(GameObject.FindWithTag("Chest") != null || Host.Find("ChoicePanel") != null);
        }

        // ---- J11 action points ----

        [Fact]
        public void AttacksEarnGemsThatPayForTheAttackBuffAndTheShield()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }

            // No gem: the buff and the shield are refused.
            s.Do("click AttackBuff", "click Shield");
            Assert.Equal((1, 0), (P.PaMultiplicateur, P.Defense));
            Assert.Null(Host.Find("AttackBuffed"));

            // One gem an unbuffed attack, up to the maximum.
            for (int i = 1; i <= 3; i++)
            {
                Drag(s, a);
                Assert.Equal((System.Math.Min(i, 2), System.Math.Min(i, 2)), (PA, Lit));
            }

            // The attack buff: one gem, the attack doubled for the next attack, which earns no gem.
            s.Do("click AttackBuff");
            Assert.Equal((1, 1, 2), (PA, Lit, P.PaMultiplicateur));
            Assert.Equal(RangeText(20), Text("Attack"));
            Assert.NotNull(Host.Find("AttackBuffed"));
            int life = b.Life;
            Drag(s, b);
            Assert.InRange(life - b.Life, Range(20).Item1, Range(20).Item2);
            Assert.Equal((1, 1, 1), (PA, Lit, P.PaMultiplicateur));
            Assert.Equal(RangeText(10), Text("Attack"));
            Assert.Null(Host.Find("AttackBuffed"));

            // It stacks: two buffs, four times the attack; a third is refused without a gem.
            Drag(s, b);
            s.Do("click AttackBuff", "click AttackBuff", "click AttackBuff");
            Assert.Equal((0, 0, 4), (PA, Lit, P.PaMultiplicateur));
            Assert.Equal(RangeText(40), Text("Attack"));
            life = b.Life;
            Drag(s, b);
            Assert.InRange(life - b.Life, Range(40).Item1, Range(40).Item2);

            // The shield: refused with one gem; with two, +40 defense that takes the next hit whole, then it is gone.
            Drag(s, b);
            s.Do("click Shield");
            Assert.Equal((1, 0), (PA, P.Defense));
            Drag(s, b);
            s.Do("click Shield");
            Assert.Equal((0, 0, 40), (PA, Lit, P.Defense));
            Assert.NotNull(Host.Find("Shielded"));
            Assert.NotNull(Host.Find("ShieldFx"));
            Ready(a);
            life = P.Life;
            Drag(s, b);
            Assert.Equal(life, P.Life);
            Assert.Equal(0, P.Defense);
            Assert.Null(Host.Find("Shielded"));
            Ready(a);
            Drag(s, b);
            Assert.True(P.Life < life);
        }

        [Fact]
        public void AThirdStackOrTheZoneCardMakesTheNextTapHitTheNeighboursToo()
        {
            using Session s = Island("Bat+Crab+Crab");
            EnnemyClass[] e = Enemies.OrderBy(x => x.transform.parent.name).ToArray();
            foreach (EnnemyClass x in e) { Calm(x); Tough(x); }
            PAManager.Instance.WinGem();
            InterfaceManager.Instance.UpdatePAUI();
            Assert.NotNull(Host.Find("GemSlot3"));

            // Two stacks: a plain hit on the tapped enemy only.
            for (int i = 0; i < 2; i++) Drag(s, e[2]);
            s.Do("click AttackBuff", "click AttackBuff");
            int[] life = e.Select(x => x.Life).ToArray();
            Tap(s, e[1]);
            Assert.Equal(new[] { life[0], life[2] }, new[] { e[0].Life, e[2].Life });
            Assert.InRange(life[1] - e[1].Life, Range(40).Item1, Range(40).Item2);

            // Three stacks: the tapped enemy and its neighbours, each for eight times the attack.
            for (int i = 0; i < 3; i++) Drag(s, e[2]);
            Assert.Equal(3, Lit);
            s.Do("click AttackBuff", "click AttackBuff", "click AttackBuff");
            Assert.Equal(8, P.PaMultiplicateur);
            life = e.Select(x => x.Life).ToArray();
            Tap(s, e[1]);
            for (int i = 0; i < 3; i++)
                Assert.InRange(life[i] - e[i].Life, Range(80).Item1, Range(80).Item2);

            // The zone card (won at the first boss): three gems, the attack doubled, the next tap a zone attack.
            InterfaceManager.Instance.ActiveCarte(0);
            for (int i = 0; i < 3; i++) Drag(s, e[2]);
            s.Do("click ZoneAttack");
            Assert.Equal((0, 0, 2), (PA, Lit, P.PaMultiplicateur));
            life = e.Select(x => x.Life).ToArray();
            Tap(s, e[0]);
            Assert.InRange(life[0] - e[0].Life, Range(20).Item1, Range(20).Item2);
            Assert.InRange(life[1] - e[1].Life, Range(20).Item1, Range(20).Item2);
            Assert.Equal(life[2], e[2].Life);
        }

        // ---- J12 enemy turns ----

        [Fact]
        public void AnEnemyWhoseCounterIsFullWarnsThenStrikes()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            Calm(b);
            Tough(b);
            SceneKit.Set(a, "m_NbBeforeAttack", 3);
            int damage = a.SkillManager.Damage, life = P.Life;
            Drag(s, b);
            Assert.Equal((1, "2"), (a.CurrentTurn, Shown(a, "m_UiNbBeforeAttack")));
            Assert.Null(Host.Find("CrabReady"));
            Drag(s, b);
            Assert.Equal((2, "1"), (a.CurrentTurn, Shown(a, "m_UiNbBeforeAttack")));
            Assert.NotNull(Host.Find("CrabReady"));
            Assert.Equal(life, P.Life);

            // Its counter full: the warning, the cards put away and the enemies out of reach, then the strike.
            Drag(s, b, 0f);
            Assert.Equal("0", Shown(a, "m_UiNbBeforeAttack"));
            s.Do("wait 0.5");
            Assert.Null(Host.Find("FightCards"));
            Assert.False(a.GetComponent<Collider2D>().enabled);
            Assert.Equal(life, P.Life);
            s.Do("wait 1");
            Assert.InRange(life - P.Life, Range(damage).Item1, Range(damage).Item2);
            Assert.Equal((0, "3"), (a.CurrentTurn, Shown(a, "m_UiNbBeforeAttack")));
            Assert.Contains("touched", PlayerAnimator.Instance.Animator.Triggers);
            s.Do("wait 1.5");
            Assert.NotNull(Host.Find("FightCards"));
            Assert.True(a.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void EnemySkillsHealBoostInvokeAndBuffTheirSide()
        {
            using Session s = Island("Totem+Crab+Crab");
            EnnemyClass totem = First("Totem"), a = Enemies.First(e => e.name.StartsWith("Crab")), b = Enemies.Last();
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }

            // Heal: a wounded ally gets its heal back, no more than its max.
            totem.SkillManager.HealValue = 15;
            Skill(totem, "Heal");
            a.Life = a.MaxLife - 20;
            Ready(totem);
            P.IsBlind = true;
            string shown = Tap(s, totem, 1.5f);
            Assert.Equal(a.MaxLife - 5, a.Life);
            Assert.Contains("Hit: +15", shown);
            s.Do("wait 1.5");
            a.Life = a.MaxLife - 5;
            Ready(totem);
            Pass(s, totem);
            Assert.Equal(a.MaxLife, a.Life);

            // Boost: an enemy's counter goes one more step.
            Skill(totem, "Boost");
            int turn = a.CurrentTurn;
            Ready(totem);
            Pass(s, totem);
            Assert.Equal(turn + 2, a.CurrentTurn);

            // Invoke: a crabling at the free spawn point; none when the four are taken.
            Skill(totem, "Invoke");
            Ready(totem);
            Pass(s, totem);
            EnnemyClass crabling = First("Crabling");
            Assert.Equal("3", crabling.transform.parent.name);
            Assert.Equal(4, Enemies.Length);
            foreach (EnnemyClass e in Enemies) { Calm(e); NoChance(e); }
            Ready(totem);
            Pass(s, totem);
            Assert.Equal(4, Enemies.Length);

            // Buff attack: an enemy's damage times three, for its next strike only.
            // (It picks an enemy at random, and does nothing on one that cannot strike, the totem: it goes on until one is buffed.)
            Skill(totem, "BuffAttack");
            Dictionary<EnnemyClass, int> damage = Enemies.ToDictionary(e => e, e => e.SkillManager.Damage);
            for (int i = 0; i < 10 && !Enemies.Any(e => e.BuffedAttack); i++)
            {
                Ready(totem);
                Pass(s, totem);
            }
            EnnemyClass buffed = Assert.Single(Enemies, e => e.BuffedAttack);
            Assert.NotEqual(totem, buffed);
            Assert.Equal(3 * damage[buffed], buffed.SkillManager.Damage);
            int life = P.Life;
            Ready(buffed);
            Pass(s, totem);
            Assert.InRange(life - P.Life, Range(3 * damage[buffed]).Item1, Range(3 * damage[buffed]).Item2);
            Assert.Equal((false, damage[buffed]), (buffed.BuffedAttack, buffed.SkillManager.Damage));

            // Buff defense: an enemy shielded.
            Skill(totem, "BuffDefense");
            Ready(totem);
            Pass(s, totem);
            EnnemyClass shielded = Assert.Single(Enemies, e => e.BuffedDefense);
            Assert.True(SceneKit.Get<GameObject>(shielded, "m_Shield").activeSelf);
        }

        [Fact]
        public void AVampireHealsByItsBiteAndTheDeadSkeletonRisesAgain()
        {
            using (Session s = Island("Spider+Bat+Pirate"))
            {
                EnnemyClass spider = First("Spider"), bat = First("Bat");
                foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
                spider.Life = 500;
                int damage = spider.SkillManager.Damage, life = P.Life;
                Ready(spider);
                Drag(s, bat);
                Assert.InRange(life - P.Life, Range(damage).Item1, Range(damage).Item2);
                Assert.Equal(500 + spider.SkillManager.InitDamage * 50 / 100, spider.Life);
            }

            using (Session s = Island("Skeleton+Skeleton"))
            {
                EnnemyClass skeleton = Enemies[0], other = Enemies[1];
                Calm(other);
                Transform spot = skeleton.transform.parent;
                skeleton.Life = 1;
                Drag(s, skeleton);
                Assert.False(skeleton);
                EnnemyClass bones = First("Bones");
                Assert.Equal(spot, bones.transform.parent);
                Assert.Equal(2, Enemies.Length);
                Ready(bones);
                Drag(s, other);
                EnnemyClass risen = Enemies.Single(e => e != other);
                Assert.StartsWith("Skeleton", risen.name);
                Assert.Equal(spot, risen.transform.parent);
                Assert.Equal(risen.MaxLife, risen.Life);
                Assert.Null(Enemies.FirstOrDefault(e => e.name.StartsWith("Bones")));
            }
        }

        [Fact]
        public void TheWeaponsEffectTurnsAHitIntoItsSkill()
        {
            using Session s = Island("Bat+Crab+Crab");
            EnnemyClass bat = First("Bat"), a = Enemies.First(e => e.name.StartsWith("Crab")), b = Enemies.Last();
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
            Item.Weapon sword = P.Inventory.Weapon;
            P.WeaponEffect = 100;
            void Effect(string name) => SceneKit.Set(sword, "m_EffetName", name);

            // Stun: hit, and the enemy's counter skips this turn.
            Effect("Stuned");
            int life = a.Life, turn = a.CurrentTurn, other = b.CurrentTurn;
            string shown = Tap(s, a, 0.1f);
            Assert.Contains("+ CrabStunned: stunned", shown);
            Assert.InRange(life - a.Life, 8, 11);
            Assert.Equal((turn, other + 1), (a.CurrentTurn, b.CurrentTurn));
            s.Do("wait 2");

            // Decrease attack: its damage halved, and the hit.
            Effect("DecreaseAttack");
            int damage = b.SkillManager.Damage;
            life = b.Life;
            Tap(s, b);
            Assert.Equal(damage / 2, b.SkillManager.Damage);
            Assert.InRange(life - b.Life, 8, 11);

            // Execute: under 20 % of its life the enemy dies at once; above, a plain hit.
            Effect("Execute");
            life = a.Life;
            Tap(s, a);
            Assert.InRange(life - a.Life, 8, 11);
            a.Life = a.MaxLife / 5 - 1;
            Tap(s, a);
            Assert.Equal(0, a.Life);
            Assert.DoesNotContain(a, Enemies);

            // Replace: the enemy turns into one of the weapon's monsters, in its place; an invocation is only hit.
            Effect("ReplaceMonster");
            SceneKit.Set(sword.SkillManager, "m_InvokeMonsters", new[] { Prefab("Crabling") });
            Transform spot = b.transform.parent;
            Tap(s, b);
            Assert.False(b);
            EnnemyClass crabling = First("Crabling");
            Assert.Equal(spot, crabling.transform.parent);
            Assert.Contains(crabling, Enemies);
            life = crabling.Life;
            Tap(s, crabling);
            Assert.True(crabling);
            Assert.InRange(life - crabling.Life, 8, 11);

            // A miss takes the effect back: the enemy dodges, no stun.
            Effect("Stuned");
            SceneKit.Set(bat, "m_PourcentageEsquive", 100);
            Tap(s, bat, 0.1f);
            Assert.False(bat.Stuned);
            Assert.Null(Host.Find("BatStunned"));
        }

        [Fact]
        public void TheParrotStrikesARandomEnemyWhenItsCountRunsOut()
        {
            using Session s = Island("Crab+Crab", 1, () => P.GetCompanion().SetActive(true));
            EnnemyClass a = Enemies[0], b = Enemies[1];
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
            CompanionManager parrot = P.Companion;
            int count = parrot.CurrentTurn;
            Assert.InRange(count, 2, 3);
            int Lost() => 2000 - a.Life - b.Life;
            for (int i = 1; i < count; i++)
            {
                int before = Lost();
                Drag(s, a);
                Assert.InRange(Lost() - before, 8, 11);
            }
            int last = Lost();
            Drag(s, a);
            Assert.InRange(Lost() - last, 8 + 6, 11 + 9);
            Assert.Contains("attack", SceneKit.Get<Animator>(parrot, "m_Animator").Triggers);
            Assert.InRange(parrot.CurrentTurn, 2, 3);
        }

        [Fact]
        public void ThePlayersDeathStartsTheGameOver()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            Calm(b);
            Tough(b);
            PlayerPrefs.SetInt("Continu", 1);
            P.Life = 1;
            Ready(a);
            Drag(s, b);
            Assert.Equal(0.3f, Time.timeScale);
            Assert.Equal(0, PlayerPrefs.GetInt("Continu"));
            s.Do("wait 6");
            Assert.NotNull(Host.Find("GameOverPanel"));
            Assert.NotNull(Host.Find("Retry"));
        }

        // ---- J13 potion ----

        [Fact]
        public void APotionHealsItsShareOfTheMaxLifeForAGem()
        {
            using Session s = Island("Crab+Crab");
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
            EnnemyClass a = Enemies[0];
            P.Inventory.NbPotions = 2;

            // At full life: nothing.
            Drag(s, a);
            s.Do("click Potion");
            Assert.Equal((2, 1, 100), (P.Inventory.NbPotions, PA, P.Life));

            // 30 % of the max life, a potion and a gem; the button rests 2 s.
            P.Life = 50;
            string shown = s.Do("click Potion");
            Assert.Equal((80, 1, 0, 0), (P.Life, P.Inventory.NbPotions, PA, Lit));
            Assert.Contains("+ Hit: +30", shown);
            Assert.Equal(("1", "80 / 100"), (Text("Potions"), Text("Life")));
            Drag(s, a, 0.5f);
            Assert.StartsWith("error", s.Do("click Potion"));
            s.Do("wait 1.5");
            Assert.Equal((80, 1), (P.Life, P.Inventory.NbPotions));

            // Never past the max life.
            P.Life = 95;
            s.Do("click Potion");
            Assert.Equal((100, 0), (P.Life, P.Inventory.NbPotions));
            Assert.Equal("0", Text("Potions"));

            // No potion, or no gem: nothing.
            P.Life = 50;
            Drag(s, a);
            s.Do("click Potion");
            Assert.Equal((50, 1), (P.Life, PA));
            P.Inventory.NbPotions = 1;
            s.Do("click AttackBuff", "click Potion");
            Assert.Equal((50, 1, 0), (P.Life, P.Inventory.NbPotions, PA));
        }

        // ---- the gems on the HUD (InterfaceManager) ----

        [Fact]
        public void TheGemsFollowTheActionPointsAndTheirMaximum()
        {
            using Session s = Island("Crab+Crab");
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
            InterfaceManager hud = InterfaceManager.Instance;
            bool[] Slots() => Enumerable.Range(1, 5).Select(i => Host.Find("GemSlot" + i) != null).ToArray();
            Assert.Equal(new[] { true, true, false, false, false }, Slots());

            // Lit one by one, never past the maximum; put out by the number spent, never below none.
            hud.IncreasePaUi();
            s.Do("wait 0");
            Assert.Equal(1, Lit);
            hud.IncreasePaUi();
            hud.IncreasePaUi();
            s.Do("wait 0");
            Assert.Equal(2, Lit);
            Assert.NotNull(Host.Find("Gem2"));
            hud.DecreasePaUi(1);
            s.Do("wait 0");
            Assert.Equal(1, Lit);
            Assert.NotNull(Host.Find("Gem1"));
            hud.DecreasePaUi(3);
            s.Do("wait 0");
            Assert.Equal(0, Lit);
            hud.IncreasePaUi();
            s.Do("wait 0");
            Assert.Equal(1, Lit);

            // Re-synced from PAManager: its slots and its points.
            PAManager.Instance.AddGem(2);
            PAManager.Instance.GetActionPoint = 3;
            hud.UpdatePAUI();
            s.Do("wait 0");
            Assert.Equal(new[] { true, true, true, true, false }, Slots());
            Assert.Equal(3, Lit);
            for (int i = 0; i < 3; i++) hud.IncreasePaUi();
            s.Do("wait 0");
            Assert.Equal(4, Lit);
            hud.UpdatePAUI();
            s.Do("wait 0");
            Assert.Equal(3, Lit);

            // In play: the buff puts out one, the shield two.
            s.Do("click AttackBuff");
            Assert.Equal((2, 2), (PA, Lit));
            s.Do("click Shield");
            Assert.Equal((0, 0), (PA, Lit));
        }

        // ---- the rules ----

        [Fact]
        public void PriorityRefusesATapWhileAHigherEnemyLivesUnlessThePlayerIgnoresIt()
        {
            using Session s = Island("Totem+Crab+Crab");
            EnnemyClass totem = First("Totem"), crab = Enemies.First(e => e.name.StartsWith("Crab"));
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }

            // The totem comes first: a tap on a crab is refused, shown, and costs no turn.
            string shown = Tap(s, crab, 0.1f);
            Assert.Equal((1000, 0, 0, 0), (crab.Life, crab.CurrentTurn, totem.CurrentTurn, PA));
            Assert.Contains("+ PriorityError: " + WordingManager.Instance.GetWord(WordingId.ErrorText), shown);
            Assert.True(SceneKit.Get<GameObject>(totem, "m_FeedBackPrio").activeSelf);
            s.Do("wait 2");
            Assert.Null(Host.Find("PriorityError"));

            // The totem itself may be tapped; a drag ignores priority.
            Tap(s, totem);
            Assert.Equal(1, totem.CurrentTurn);
            Drag(s, crab);
            Assert.InRange(1000 - crab.Life, 8, 11);

            // With the crystal ball (CantPrio), the crab may be tapped.
            P.CantPrio = true;
            int life = crab.Life;
            Tap(s, crab);
            Assert.InRange(life - crab.Life, 8, 11);

            // Once the totem is dead, nothing stands before the crabs.
            P.CantPrio = false;
            totem.Life = 0;
            s.Do("wait 1.5");
            life = crab.Life;
            Tap(s, crab);
            Assert.InRange(life - crab.Life, 8, 11);
        }

        [Fact]
        public void BlindnessMakesTheNextAttackMissAndIsCuredByIt()
        {
            using Session s = Island("Bat+Crab+Crab");
            EnnemyClass bat = First("Bat"), crab = Enemies.First(e => e.name.StartsWith("Crab"));
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
            Animator screen = Session.Find<Animator>("Blindness");

            // The bat's blindness: the player is blind; the next tap misses, counts as a turn and cures it.
            Skill(bat, "Blindness");
            Ready(bat);
            Drag(s, crab);
            Assert.True(P.IsBlind);
            Assert.Equal("blind", screen.Triggers.Last());
            int turn = crab.CurrentTurn, life = crab.Life;
            string shown = Tap(s, crab, 0.1f);
            Assert.Equal(life, crab.Life);
            Assert.Contains("+ Miss(Clone): miss", shown);
            Assert.False(P.IsBlind);
            Assert.Equal("unblind", screen.Triggers.Last());
            Assert.Equal(turn + 1, crab.CurrentTurn);
            s.Do("wait 2");

            // A drag skips the tap's miss checks, but a blind sword still misses (the skill's own check) and the sight comes back.
            P.IsBlind = true;
            life = crab.Life;
            Drag(s, crab);
            Assert.Equal((life, false), (crab.Life, P.IsBlind));

            // Blindness with attack: blind and hit.
            Skill(bat, "BlindnessPlusAttack");
            int damage = bat.SkillManager.Damage;
            life = P.Life;
            Ready(bat);
            Drag(s, crab);
            Assert.True(P.IsBlind);
            Assert.InRange(life - P.Life, Range(damage).Item1, Range(damage).Item2);
            P.IsBlind = false;

            // The eye patch (CantBlind), or the shield, keeps the player's sight.
            Skill(bat, "Blindness");
            P.CantBlind = true;
            Ready(bat);
            Drag(s, crab);
            Assert.False(P.IsBlind);
            P.CantBlind = false;
            Drag(s, crab);
            s.Do("click Shield");
            Ready(bat);
            Drag(s, crab);
            Assert.False(P.IsBlind);

            // A blinded enemy: its next strike misses and cures it.
            Item.Weapon sword = P.Inventory.Weapon;
            SceneKit.Set(sword, "m_EffetName", "BlindnessPlusAttack");
            P.WeaponEffect = 100;
            life = crab.Life;
            Tap(s, crab);
            Assert.True(crab.IsBlind);
            Assert.InRange(life - crab.Life, 8, 11);
            Assert.Equal("blind", crab.BlindAnim.Triggers.Last());
            P.WeaponEffect = 0;
            Skill(crab, "Attack");
            life = P.Life;
            Ready(crab);
            Drag(s, bat);
            Assert.Equal(life, P.Life);
            Assert.False(crab.IsBlind);
            Assert.Equal("unblind", crab.BlindAnim.Triggers.Last());
        }

        [Fact]
        public void ADodgeOrTooLittlePowerIsAMissAndThePlayerDodgesToo()
        {
            using Session s = Island("Totem+Crab+Crab");
            EnnemyClass totem = First("Totem"), crab = Enemies.First(e => e.name.StartsWith("Crab"));
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
            P.CantPrio = true;

            // The enemy dodges: a miss, a turn all the same, a gem all the same.
            SceneKit.Set(crab, "m_PourcentageEsquive", 100);
            string shown = Tap(s, crab, 0.1f);
            Assert.Equal((1000, 1, 1), (crab.Life, crab.CurrentTurn, PA));
            Assert.Contains("+ Miss(Clone): miss", shown);
            s.Do("wait 2");

            // A drag does not miss.
            Drag(s, crab);
            Assert.InRange(1000 - crab.Life, 8, 11);

            // The totem takes a buffed attack (min power 1): a plain tap misses, a buffed one hits.
            Tap(s, totem);
            Assert.Equal(1000, totem.Life);
            s.Do("click AttackBuff");
            Tap(s, totem);
            Assert.InRange(1000 - totem.Life, Range(20).Item1, Range(20).Item2);

            // The player dodges a strike: no damage, the miss shown.
            SceneKit.Set(crab, "m_PourcentageEsquive", 0);
            P.Esquive = 100;
            Ready(crab);
            int life = P.Life;
            shown = Drag(s, totem, 1.5f);
            Assert.Equal(life, P.Life);
            Assert.Contains("+ Miss(Clone): miss", shown);
            s.Do("wait 1.5");
        }

        [Fact]
        public void ACritDoublesTheHitOfThePlayerOfHisWeaponAndOfTheEnemy()
        {
            using Session s = Island("Crab+Crab");
            EnnemyClass a = Enemies[0], b = Enemies[1];
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }

            P.Crit = 100;
            Tap(s, a, 0.1f);
            Assert.InRange(1000 - a.Life, 2 * 8, 2 * 11 + 1);
            Assert.True(a.GetCriticAnim().activeSelf);
            s.Do("wait 2");

            // The weapon's crit chance adds to the player's.
            P.Crit = 0;
            SceneKit.Set(P.Inventory.Weapon, "m_Critical", 100);
            Drag(s, b);
            Assert.InRange(1000 - b.Life, 2 * 8, 2 * 11 + 1);
            SceneKit.Set(P.Inventory.Weapon, "m_Critical", 0);
            int life = b.Life;
            Drag(s, b);
            Assert.InRange(life - b.Life, 8, 11);

            // An enemy's crit doubles its strike.
            SceneKit.Set(a, "m_Crit", 100);
            int damage = a.SkillManager.Damage;
            life = P.Life;
            Ready(a);
            Drag(s, b);
            Assert.InRange(life - P.Life, 2 * Range(damage).Item1, 2 * Range(damage).Item2 + 1);
            Assert.True(P.CritFX().activeSelf);
        }

        [Fact]
        public void AnEnemysShieldTakesOneHitWholeAndBreaks()
        {
            using Session s = Island("BigPirate+Mage");
            EnnemyClass pirate = First("BigPirate"), mage = First("Mage");
            foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
            GameObject shield = SceneKit.Get<GameObject>(pirate, "m_Shield");

            // The big pirate comes shielded: the tap breaks the shield and does no harm.
            Assert.True(pirate.BuffedDefense);
            Assert.NotNull(Host.Find("BigPirateShield"));
            Tap(s, pirate, 0.1f);
            Assert.Equal(1000, pirate.Life);
            Assert.False(pirate.BuffedDefense);
            s.Do("wait 1.5");
            Assert.False(shield.activeSelf);
            Tap(s, pirate);
            Assert.InRange(1000 - pirate.Life, 8, 11);

            // Shielded again (buff defense): a drag, even a crit, stops on it.
            pirate.BuffDefense();
            P.Crit = 100;
            int life = pirate.Life;
            Drag(s, pirate);
            Assert.Equal(life, pirate.Life);
            Assert.False(pirate.BuffedDefense);
            P.Crit = 0;

            // The player's shield: the enemy's strike stops on it.
            Drag(s, mage);
            Drag(s, mage);
            s.Do("click Shield");
            Assert.Equal(40, P.Defense);
            Ready(mage);
            Skill(mage, "Attack");
            life = P.Life;
            Drag(s, pirate);
            Assert.Equal((life, 0), (P.Life, P.Defense));
        }

        [Fact]
        public void ABleedTakesATenthOfTheMaxLifeOnTheTurnAfter()
        {
            using (Session s = Island("Crab+Pirate"))
            {
                EnnemyClass crab = First("Crab"), pirate = First("Pirate");
                foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
                P.MaxLife = 150;
                P.Life = 150;
                int damage = pirate.SkillManager.Damage;
                Ready(pirate);
                Drag(s, crab);
                int hit = 150 - P.Life;
                Assert.InRange(hit, Range(damage).Item1, Range(damage).Item2);
                Drag(s, crab);
                Assert.Equal(150 - hit, P.Life);
                Drag(s, crab, 0.5f);
                Assert.Equal(150 - hit - 15, P.Life);
                Assert.True(P.BleedAnimation.activeSelf);
                s.Do("wait 2");
                Drag(s, crab);
                Assert.Equal(150 - hit - 15, P.Life);
            }

            // The player's bleeding weapon: the enemy loses a tenth of its max life; a dead one does not bleed.
            using (Session s = Island("Crab+Crab"))
            {
                EnnemyClass a = Enemies[0], b = Enemies[1];
                foreach (EnnemyClass e in Enemies) { Calm(e); Tough(e); }
                SceneKit.Set(P.Inventory.Weapon.SkillManager, "m_HasBleed", true);
                Drag(s, a);
                int life = a.Life;
                SceneKit.Set(P.Inventory.Weapon.SkillManager, "m_HasBleed", false);
                Drag(s, b, 0.5f);
                Assert.Equal(life - 100, a.Life);
                Assert.True(a.BleedAnimation.activeSelf);
                s.Do("wait 1");
                Drag(s, b);
                Assert.Equal(life - 100, a.Life);

                SceneKit.Set(P.Inventory.Weapon.SkillManager, "m_HasBleed", true);
                b.Life = 5;
                Drag(s, b);
                Assert.False(b);
                Drag(s, a);
                Assert.Empty(EngineHost.Exceptions);
            }
        }
    }
}
