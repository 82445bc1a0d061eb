/*
 * Chooses and carries out one combat action per turn for a character, which may be an enemy, the
 * player or a companion. Awake turns the inspector flags into a list of skill names. ActiveSkill
 * then draws one of them at random, or uses a one-shot override, and dispatches it. Support skills
 * return false when they find no valid target; the caller then falls back to a plain attack, or,
 * for characters that cannot attack, to CheckIfCanSkill. Damage is dealt through AttackEnemy,
 * which resolves dodge, blindness, crits, defense and the end of a tripled-attack buff, mostly
 * acting through the FightManager, PlayerData and FeedBackManager singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ennemy;
using Game;
using Player;

namespace Fight
{
    public class SkillManager : MonoBehaviour
    {
        [SerializeField] protected GameObject m_Character;
        /// <summary>
        /// Resolved in Awake from m_Character, preferring EnnemyClass and otherwise PlayerData;
        /// Vampiric uses its Body as the end point of the life-steal effect.
        /// </summary>
        protected ACharacter m_Charac;
        [SerializeField] protected int m_Damage = 0;
        /// <summary>
        /// Base damage that m_Damage is reset to when an attack buff ends, and the base for life
        /// steal. It is only set through InitDamage, so it must be assigned before either of those
        /// happens.
        /// </summary>
        protected int m_InitDamage = 0;
        [SerializeField] protected int m_Heal = 0;
        /// <summary>
        /// Percentage of m_InitDamage drained on each attack: with m_InitDamage 12 and m_Vampiric
        /// 50, the drain is RoundToInt(6.0) = 6.
        /// </summary>
        [SerializeField] protected int m_Vampiric = 0;
        [SerializeField] protected int m_TurnBeforeRevive = 0;
        /// <summary>
        /// When true, ActiveSkill ignores the skill list and replaces this object with
        /// m_RevivePrefab.
        /// </summary>
        [SerializeField] protected bool m_IsFinalReviveForm = false;
        [Header("Activation des skills")]
        [SerializeField] protected bool m_HasHeal = false;
        [SerializeField] protected bool m_HasBoost = false;
        [SerializeField] protected bool m_HasInvoke = false;
        [SerializeField] protected bool m_HasVampiric = false;
        [SerializeField] protected bool m_HasBleed = false;
        [SerializeField] protected bool m_HasRevive = false;
        [SerializeField] protected bool m_HasBlindness = false;
        [SerializeField] protected bool m_HasBuffAttack = false;
        [SerializeField] protected bool m_HasBuffDefense = false;
        [SerializeField] protected bool m_BlindnessPlusAttack = false;
        [SerializeField] protected bool m_BeginWithShield = false;
        [Header("Spawn ennemies")]
        [SerializeField] protected EnnemyClass[] m_InvokeMonsters = null;
        /// <summary>
        /// Object swapped in by StartRevive; with no prefab set, StartRevive does nothing.
        /// </summary>
        [SerializeField] protected EnnemyClass m_DeadPrefab = null;
        [SerializeField] protected EnnemyClass m_RevivePrefab = null;
        /// <summary>
        /// Keeps "Attack" out of m_Skills, and makes failed support skills fall back to
        /// CheckIfCanSkill instead of attacking.
        /// </summary>
        [SerializeField] protected bool m_noAttack = false;
        /// <summary>
        /// Names must match the case labels in ActiveSkill. "Revive" and "Vampiric" have no case
        /// there, so drawing either of them performs the default attack.
        /// </summary>
        protected List<string> m_Skills;
        /// <summary>
        /// Replaces the random draw for the next ActiveSkill only. It is also the only way to reach
        /// ReplaceMonster, DecreaseAttack, Stuned and Execute, because Awake never adds those names
        /// to m_Skills.
        /// </summary>
        protected string m_OverrideSkill = string.Empty;

        protected void Awake()
        {
            // Runs before the Player-tag fallback below, so it uses m_Character exactly as
            // assigned in the inspector.
            if (m_BeginWithShield)
            {
                BeginWithShield();
            }

            // Order does not matter for ActiveSkill, which draws uniformly: with Attack, Heal and
            // Boost listed, each has a 1/3 chance.
            m_Skills = new List<string>();
            if (!m_noAttack)
                m_Skills.Add("Attack");
            if (m_HasHeal)
                m_Skills.Add("Heal");
            if (m_HasBoost)
                m_Skills.Add("Boost");
            if (m_HasInvoke)
                m_Skills.Add("Invoke");
            if (m_HasRevive)
                m_Skills.Add("Revive");
            if(m_HasBlindness)
                m_Skills.Add("Blindness");
            if(HasVampiric)
                m_Skills.Add("Vampiric");
            if (m_HasBuffAttack)
                m_Skills.Add("BuffAttack");
            if(m_HasBuffDefense)
                m_Skills.Add("BuffDefense");
            if (m_BlindnessPlusAttack)
                m_Skills.Add("BlindnessPlusAttack");

            // With no character assigned, the component acts for the object tagged Player.
            if (m_Character == null)
            {
                m_Character = GameObject.FindGameObjectWithTag("Player");
            }

            // EnnemyClass wins when present; otherwise the PlayerData component is used.
            m_Charac = m_Character.GetComponent<EnnemyClass>() != null ? m_Character.GetComponent<EnnemyClass>() : m_Character.GetComponent<PlayerData>();
        }

        /// <summary>
        /// Performs one turn against the given target. A skill that reports failure turns into a
        /// normal attack, or into CheckIfCanSkill when m_noAttack is set.
        /// </summary>
        public void ActiveSkill(ACharacter enemy)
        {
            if (m_IsFinalReviveForm)
            {
                Revive();
                return;
            }

            // Random.Range with int bounds excludes the upper bound, so every index from 0 to
            // Count-1 is equally likely. The draw still happens when an override is set.
            string currentSkill = m_Skills[UnityEngine.Random.Range(0, m_Skills.Count)];
            if (m_OverrideSkill != string.Empty)
            {
                currentSkill = m_OverrideSkill;
            }
            if (this.gameObject.tag == "Enemy")
            {
                print("Active skill for enemy");
            }

            switch (currentSkill)
            {
                case "Heal":
                    // This same fallback is repeated for Boost, Invoke, BuffAttack and
                    // BuffDefense.
                    if(Heal() == false)
                    {
                        print("Cant heal, attack enemy");
                        if (!m_noAttack)
                            Attack(enemy);
                        else
                            CheckIfCanSkill(enemy);
                    }
                    break;
                case "Boost":
                    if(Boost() == false)
                    {
                        print("Cant boost, attack enemy");
                        if (!m_noAttack)
                            Attack(enemy);
                        else
                            CheckIfCanSkill(enemy);
                    } 
                    break;
                case "Invoke":
                    if(Invoke() == false)
                    {
                        print("Cant invoke, attack enemy");
                        if (!m_noAttack)
                            Attack(enemy);
                        else
                            CheckIfCanSkill(enemy);
                    }
                    
                    break;
                case "Blindness":
                    // Blindness reports no result, so it never falls back to an attack.
                    Blindness(enemy);
                    break;
                case "BuffAttack":
                    if(BoostAttack() == false)
                    {
                        print("Cant boost attack, attack enemy");
                        if (!m_noAttack)
                            Attack(enemy);
                        else
                            CheckIfCanSkill(enemy);
                    }
                    break;
                case "BuffDefense":
                    if(BoostDefense() == false)
                    {
                        print("Cant boost defense, attack enemy");
                        if (!m_noAttack)
                            Attack(enemy);
                        else
                            CheckIfCanSkill(enemy);
                    }
                        
                    break;
                case "BlindnessPlusAttack":
                    BlindnessPlusAttack(enemy);
                    break;
                case "ReplaceMonster":
                    ReplaceMonster(enemy);
                    break;
                case "DecreaseAttack":
                    DecreaseAttack(enemy);
                    break;
                case "Stuned" :
                    Stuned(enemy);
                    break;
                case "Execute" :
                    Execute(enemy);
                    break;
                // Covers "Attack" and also every listed name without its own case, such as
                // "Revive" and "Vampiric".
                default:
                    Attack(enemy);
                    break;
            }
            // Cleared after dispatch so the override applies to one turn only.
            m_OverrideSkill = string.Empty;

        }

        /// <summary>
        /// Attacks and can blind the target as well. It passes preDodge 1 when the dodge has
        /// already been checked and failed, and 2 when the hit was dodged, so that neither Attack
        /// nor AttackEnemy rolls the dodge a second time.
        /// </summary>
        public void BlindnessPlusAttack(ACharacter enemy)
        {
            if(enemy.tag == "Player")
            {
                // The player's dodge is rolled once here. On a dodge, Attack receives 2, which
                // skips life steal, and AttackEnemy returns before any damage.
                if(PlayerData.Instance.HasEsquive())
                {
                    FeedBackManager.Instance.MissFeedBack(PlayerData.Instance.FloatTextPosition.transform.position);
                    Attack(enemy, 2);
                    return;
                }
                // A player who cannot be blinded still takes the hit.
                if (PlayerData.Instance.CantBlind)
                {
                    Attack(enemy, 1);
                    return;
                }
                else if (enemy.Defense <= 0)
                {
                    FeedBackManager.Instance.BlindNess(true);
                    enemy.IsBlind = true;
                    Attack(enemy, 1);
                    return;
                }
                else
                {
                    Attack(enemy, 1);
                    return;
                }
            }
            else
            {
                // For an enemy target, the dodge roll only decides whether blindness lands. The
                // attack goes through either way, because preDodge is ignored for non-player
                // targets.
                if (!enemy.IsBlind && enemy.Defense <= 0 && !enemy.GetComponent<EnnemyClass>().HasEsquive())
                {
                    // Rebind resets the animator so the blind animation plays from its start.
                    enemy.GetComponent<EnnemyClass>().BlindAnim.Rebind();
                    enemy.GetComponent<EnnemyClass>().BlindAnim.SetTrigger("blind");
                    enemy.IsBlind = true;
                    Attack(enemy, 1);
                    return;
                }
                else
                {
                    Attack(enemy, 1);
                    return;
                }
            }

        }

        /// <summary>
        /// Write-only. The value is consumed and cleared by the next ActiveSkill call.
        /// </summary>
        public string OverrideSkill {set{m_OverrideSkill = value;}}

        /// <summary>
        /// Fallback for characters that cannot attack. It shuffles m_Skills in place with a
        /// Fisher–Yates pass, then runs the first skill that succeeds. Blindness counts as a
        /// success unconditionally, and entries such as "Attack" are skipped. If nothing succeeds,
        /// the turn passes with no action.
        /// </summary>
        private void CheckIfCanSkill(ACharacter enemy)
        {
            for (int i = 0; i < m_Skills.Count; i++) {
                string temp = m_Skills[i];
                // The range includes i, so an element may keep its place: with 3 skills, position
                // 0 swaps with any of positions 0 to 2.
                int randomIndex = UnityEngine.Random.Range(i, m_Skills.Count);
                m_Skills[i] = m_Skills[randomIndex];
                m_Skills[randomIndex] = temp;
            }

            for (int i = 0; i < m_Skills.Count; i++)
            {
                switch (m_Skills[i])
                {
                    case "Heal":
                        if (Heal())
                            return;
                        break;
                    case "Boost":
                        if (Boost())
                            return;
                        break;
                    case "Invoke":
                        if (Invoke())
                            return;
                        break;
                    case "Blindness":
                        Blindness(enemy);
                        return;
                    case "BuffAttack":
                        if (BoostAttack())
                            return;
                        break;
                    case "BuffDefense":
                        if (BoostDefense())
                            return;
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Heals one random object tagged Enemy that is below MaxLife, whichever side the caster is
        /// on. It returns false when every enemy is at full life.
        /// </summary>
        protected bool Heal()
        {
            ICharacter characterTarget = null;
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            characterTarget = enemies[0].GetComponent<ICharacter>();
            GameObject gameObjectTarget = enemies[0];

            List<ICharacter> targetPossible = new List<ICharacter>();
            List<GameObject> gameObjectPossible = new List<GameObject>();

            //Gestion des cibles possibles
            for (int i = 0; i < enemies.Length; i++)
            {
                // Only damaged enemies are candidates; the two lists stay index-aligned so the
                // chosen component and its GameObject match.
                if (enemies[i].GetComponent<ICharacter>().Life < enemies[i].GetComponent<ICharacter>().MaxLife)
                {
                    targetPossible.Add(enemies[i].GetComponent<ICharacter>());
                    gameObjectPossible.Add(enemies[i]);
                }
            }

            //Verif target dispo
            if (targetPossible.Count == 0)
                return false;

            //Randomizer de la cible en fonction des cibles possibles
            int index = UnityEngine.Random.Range(0, targetPossible.Count);
            characterTarget = targetPossible[index];
            gameObjectTarget = gameObjectPossible[index];
            // The displayed amount is capped by the missing life: with MaxLife 20, Life 15 and
            // m_Heal 8, it shows 5 and Life becomes 20.
            int healed = Mathf.Min(m_Heal, characterTarget.MaxLife - characterTarget.Life);

            if (characterTarget.Life + m_Heal > characterTarget.MaxLife)
            {
                characterTarget.Life = characterTarget.MaxLife;

            }
            else
            {
                characterTarget.Life += m_Heal;
            }

            // Both the caster and the target play the Heal animation; both are read as
            // EnnemyClass.
            m_Character.GetComponent<EnnemyClass>().AnimController.Rebind();
            m_Character.GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");

            gameObjectTarget.GetComponent<EnnemyClass>().AnimController.Rebind();
            gameObjectTarget.GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");

            FightManager.Instance.BattleText.ShowFloatingDamage(gameObjectTarget.GetComponent<EnnemyClass>(), healed, AttackType.Heal);
            AudioManager.instance.PlayAudioFx(0);
            // The life effect travels from the caster to the target's floating-text point.
            FeedBackManager.Instance.RobeLife(m_Character.transform.position, characterTarget.FloatTextPosition, 0.2f);

            return true;
        }

        /// <summary>
        /// Increments CurrentTurn on the first enemy, in FindGameObjectsWithTag order, whose
        /// counter is still below NbBeforeAttack; this may be the caster itself. Only one enemy is
        /// advanced per call, and the method returns false when every counter has reached its
        /// limit.
        /// </summary>
        protected bool Boost()
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject item in enemies)
            {
                if(item.GetComponent<EnnemyClass>().CurrentTurn < item.GetComponent<EnnemyClass>().NbBeforeAttack)
                {
                    item.GetComponent<EnnemyClass>().PlayChrono();
                    item.GetComponent<EnnemyClass>().CurrentTurn++;
                    print("Skill: Boost");

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Makes a single random pick. If that enemy is already buffed or has NoAttack set, it
        /// returns false without trying another one.
        /// </summary>
        protected bool BoostAttack()
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

            int index = UnityEngine.Random.Range(0, enemies.Length);
            if (enemies[index].GetComponent<EnnemyClass>().BuffedAttack == false && enemies[index].GetComponent<SkillManager>().NoAttack == false)
            {
                enemies[index].GetComponent<EnnemyClass>().BuffedAttack = true;
                // The damage is tripled, for example 5 becomes 15. It returns to InitDamage when
                // AttackEnemy or RemoveFeedBackAttack ends the buff.
                enemies[index].GetComponent<SkillManager>().Damage *= 3;

                m_Character.GetComponent<EnnemyClass>().AnimController.Rebind();
                m_Character.GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");
            
                enemies[index].GetComponent<EnnemyClass>().AnimController.Rebind();
                enemies[index].GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");

				// The effect is parented to the buffed enemy and stored on it, so it can be
				// destroyed when the buff ends.
				enemies[index].GetComponent<EnnemyClass>().BuffedAttackGameObject = GameObject.Instantiate(FeedBackManager.Instance.FxAttackMob, enemies[index].transform.position, FeedBackManager.Instance.FxAttackMob.transform.rotation,enemies[index].transform);

                print("Skill: Boost attack");
        
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called from Awake: plays the Heal animation and raises the caster's own defense.
        /// </summary>
        protected void BeginWithShield()
        {
            m_Character.GetComponent<EnnemyClass>().AnimController.Rebind();
            m_Character.GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");
            m_Character.GetComponent<EnnemyClass>().BuffDefense();  
        }

        /// <summary>
        /// Makes one random pick and returns false when that enemy's defense is already buffed; no
        /// other enemy is tried.
        /// </summary>
        protected bool BoostDefense()
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            int index = UnityEngine.Random.Range(0, enemies.Length);
            if(enemies[index].GetComponent<EnnemyClass>().BuffedDefense == false)
            {
                m_Character.GetComponent<EnnemyClass>().AnimController.Rebind();
                m_Character.GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");

                enemies[index].GetComponent<EnnemyClass>().AnimController.Rebind();
                enemies[index].GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");
                enemies[index].GetComponent<EnnemyClass>().BuffDefense();
                print("Skill: Boost defense");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Spawns a random monster from m_InvokeMonsters through FightManager. Monsters marked
        /// DoubleCase use CreateDoubleMob, and the result of that call becomes the skill's result.
        /// </summary>
        protected bool Invoke()
        {
            bool canInvoke = false;

            // The Invoke animation and the IsInvoke flag are set before the spawn is attempted,
            // whether or not it succeeds.
            m_Character.GetComponent<EnnemyClass>().AnimController.SetTrigger("Invoke");

            EnnemyClass monsterPicked = m_InvokeMonsters[UnityEngine.Random.Range(0, m_InvokeMonsters.Length)];
            FightManager.Instance.IsInvoke = true;
            if (monsterPicked.DoubleCase)
            {
                canInvoke = FightManager.Instance.CreateDoubleMob(monsterPicked);
            }
            else
            {
                canInvoke = FightManager.Instance.CreateSimpleMob(monsterPicked);
            }

            if(canInvoke)
                print("Skill: Invoke");

            return canInvoke;
        }

        /// <summary>
        /// Stuns only a target without defense, then hits it through AttackEnemy directly, which
        /// skips the life steal, bleed and relic steps in Attack.
        /// </summary>
        protected void Stuned(ACharacter enemy)
        {
            if(enemy.Defense <= 0)
            {
                enemy.GetComponent<EnnemyClass>().Stuned = true;
                enemy.GetComponent<EnnemyClass>().FxStuned.SetActive(true);
            }
            AttackEnemy(enemy);
        }

        /// <summary>
        /// Life steal is based on m_InitDamage rather than the current m_Damage, so a tripled
        /// attack drains the same amount.
        /// </summary>
        protected void Vampiric(ACharacter enemy)
        {
            int damageToHeal = Mathf.RoundToInt(((m_InitDamage * m_Vampiric)/100f));
            // The floating text shows the drain capped at the caster's missing life.
            int healed = Mathf.Min(damageToHeal, m_Character.GetComponent<ICharacter>().MaxLife - m_Character.GetComponent<ICharacter>().Life);
            m_Character.GetComponent<ICharacter>().Life += damageToHeal;
            if(enemy.tag != "Player")
            {
                // For the player, the effect starts at the player's floating-text point instead of
                // the object position.
                FeedBackManager.Instance.RobeLife(enemy.transform.position, m_Charac.Body, 0.2f);
            }
            else
            {
                FeedBackManager.Instance.RobeLife(PlayerData.Instance.FloatTextPosition.transform.position, m_Charac.Body, 0.2f);
            }
            FightManager.Instance.BattleText.ShowFloatingDamage(m_Character.GetComponent<ACharacter>(), healed, AttackType.Heal);
        }

        /// <summary>
        /// Halves the target's Damage with integer division, for example 7 becomes 3, but only when
        /// it is above 1 and the target has no defense. The smoke and the hit happen either way.
        /// </summary>
        protected void DecreaseAttack(ACharacter enemy)
        {
            if(enemy.GetComponent<SkillManager>().Damage > 1 && enemy.Defense <= 0)
            {
                enemy.GetComponent<SkillManager>().Damage = enemy.GetComponent<SkillManager>().Damage / 2;
            }
            FeedBackManager.Instance.CallFxSmoke(enemy.transform.position, 0.3f);
            AttackEnemy(enemy);
        }

        /// <summary>
        /// Kills the target outright below 20% of MaxLife when it has no defense: with MaxLife 50
        /// the threshold is 10, so Life 9 is executed and Life 10 takes a normal Attack.
        /// </summary>
        protected void Execute(ACharacter enemy)
        {
            float lifeThreshold = (enemy.MaxLife * 20) / 100;
            if(enemy.Life < lifeThreshold && enemy.Defense <= 0)
            {
                enemy.GetComponent<EnnemyClass>().GetCriticAnim().SetActive(true);
                // Life is set to 0 and CheckLifePoint is called so the enemy's own life check runs
                // right away.
                enemy.Life = 0;
                enemy.GetComponent<EnnemyClass>().CheckLifePoint();
            }
            else
            {
                Attack(enemy);
            }
        }

        /// <summary>
        /// Swaps a regular enemy for a random invoke monster in the same slot; Invocation and Boss
        /// enemies are just hit instead. The newcomer is spawned under the same parent with its
        /// collider and graphics off, and ActiveInTime reveals it one second later.
        /// </summary>
        private void ReplaceMonster(ACharacter enemy)
        {
            if(enemy.GetComponent<EnnemyClass>().Type == EnemyType.Invocation || enemy.GetComponent<EnnemyClass>().Type == EnemyType.Boss)
            {
                AttackEnemy(enemy);
                return;
            }
            FeedBackManager.Instance.InvokeFeedBack(enemy.gameObject.transform.position, 1.5f);
            var monsterPicked = m_InvokeMonsters[UnityEngine.Random.Range(0, m_InvokeMonsters.Length)];
            var monster = GameObject.Instantiate(monsterPicked.gameObject, enemy.gameObject.transform.parent.position, monsterPicked.gameObject.transform.rotation, enemy.gameObject.transform.parent);
            monster.GetComponent<BoxCollider2D>().enabled = false;
            DisableGraphics(monster.GetComponent<EnnemyClass>().Graphics);
            StartCoroutine(ActiveInTime(monster.GetComponent<EnnemyClass>().Graphics, 1f));
            // The index is read before the removal so the replacement returns to the same position
            // in FightManager's list.
            var idx = FightManager.Instance.GetIndexInListEnnemy(enemy.GetComponent<EnnemyClass>());
            FightManager.Instance.RemoveInListEnnemy(enemy.GetComponent<EnnemyClass>());
            FightManager.Instance.AddEnnemyAtIndex(monster.GetComponent<EnnemyClass>(), idx);
            // Unity defers Destroy until the end of the frame, so the enemy reference stays usable
            // for the calls above.
            Destroy(enemy.gameObject);
        }

        private void DisableGraphics(GameObject go)
        {
            go.SetActive(false);
        }

        /// <summary>
        /// After the delay it shows the graphics with a smoke effect, then re-enables the collider.
        /// The parent of go must be the monster root holding EnnemyClass and the BoxCollider2D.
        /// </summary>
        IEnumerator ActiveInTime(GameObject go, float delay)
        {
            yield return new WaitForSeconds(delay);

            FeedBackManager.Instance.CallFxSmoke(go.transform.position, 0.3f);
            go.SetActive(true);
            go.transform.parent.GetComponent<EnnemyClass>().AnimController.SetTrigger("Heal");
            go.transform.parent.GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// Replaces this enemy with m_DeadPrefab at the same position and parent, and swaps it into
        /// FightManager.Ennemy. The character argument is not read.
        /// </summary>
        public void StartRevive(ACharacter character)
        {
            if (m_DeadPrefab == null)
                return;

            GameObject dead = GameObject.Instantiate(m_DeadPrefab.gameObject, this.transform.position, m_DeadPrefab.gameObject.transform.rotation, this.transform.parent);

            FightManager.Instance.Ennemy.Add(dead.GetComponent<EnnemyClass>());
            FightManager.Instance.Ennemy.Remove(m_Character.GetComponent<EnnemyClass>());

            FeedBackManager.Instance.CallFxSmoke(dead.transform.position, 0.7f);

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Same swap using m_RevivePrefab. The new enemy's CurrentTurn is reset to 0.
        /// </summary>
        protected void Revive()
        {
            print("Skill: Revive");
            GameObject ressucited = GameObject.Instantiate(m_RevivePrefab.gameObject, this.transform.position, m_RevivePrefab.transform.rotation, this.transform.parent);
            FightManager.Instance.Ennemy.Add(ressucited.GetComponent<EnnemyClass>());
            ressucited.GetComponent<EnnemyClass>().CurrentTurn = 0;
            FightManager.Instance.Ennemy.Remove(m_Character.GetComponent<EnnemyClass>());

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Blinds without dealing damage. A blind character's next AttackEnemy only clears the flag
        /// and deals no damage. Blinding fails on a player who cannot be blinded, on any target
        /// with defense, and on enemies that are already blind.
        /// </summary>
        protected void Blindness(ACharacter enemy)
        {
            
            if (enemy.tag == "Player")
            {
                if (PlayerData.Instance.CantBlind)
                {
                    return;
                }
                else if (enemy.Defense <= 0)
                {
                    FeedBackManager.Instance.BlindNess(true);
                    enemy.IsBlind = true;
                }
            }
            else
            {
                if (!enemy.IsBlind && enemy.Defense <= 0)
                {
                    enemy.GetComponent<EnnemyClass>().BlindAnim.Rebind();
                    enemy.GetComponent<EnnemyClass>().BlindAnim.SetTrigger("blind");
                    enemy.IsBlind = true;
                }
            }
        }

        /// <summary>
        /// Runs the pre-hit steps (life steal, bleed, relic and animation events) and then hands
        /// over to AttackEnemy. preDodge uses 0 for not rolled, 1 for rolled and missed, and 2 for
        /// dodged.
        /// </summary>
        protected void Attack(ACharacter enemy, int preDodge = 0)
        {
            if(m_HasVampiric)
            {
                // Against the player, the dodge is rolled here first, so a dodged hit gives no
                // life steal; preDodge records the result so AttackEnemy does not roll again.
                if(enemy.tag == "Player" && preDodge != 2)
                {
                    if(PlayerData.Instance.HasEsquive()) 
                    {
                        FeedBackManager.Instance.MissFeedBack(PlayerData.Instance.FloatTextPosition.transform.position);
                        preDodge = 2;
                    }
                    else
                    {
                        Vampiric(enemy);
                        preDodge = 1;
                    }
                    
                }
                else if (enemy.tag != "Player")
                {
                    Vampiric(enemy);
                }
            }
            if(m_HasBleed)
            {
                // Each attack by a bleeding character adds its target to FightManager's bleed
                // list.
                FightManager.Instance.ListBleeds.Add(enemy);
            }

            if(m_Character.tag == "Player")
            {
                // The target is recorded before the PlayerAttack relics fire.
                PlayerData.Instance.LastMobAttack = enemy.GetComponent<EnnemyClass>();
                PlayerRelicManager.Instance.ActiveRelics(Scene.Fight, GameEvent.PlayerAttack);
                AttackEnemy(enemy, preDodge);
            }
            else if(m_Character.tag == "Companion")
            {
                // The companion path does not pass preDodge.
                AttackEnemy(enemy);
                enemy.GetComponent<EnnemyClass>().AnimController.SetTrigger("touched");
            }
            else
            {
                // An enemy with 0 damage only plays its Invoke animation and never reaches
                // AttackEnemy, so its blindness or attack buff is left in place.
                if(GetComponent<SkillManager>().Damage == 0)
                {
                    m_Character.GetComponent<EnnemyClass>().AnimController.SetTrigger("Invoke");
                }
                else
                {
                    PlayerData.Instance.LastMobHurtPlayer = GetComponent<EnnemyClass>();
                    PlayerRelicManager.Instance.ActiveRelics(Scene.Fight, GameEvent.MobAttack);
                    m_Character.GetComponent<EnnemyClass>().AnimController.SetTrigger("attack");
                    FeedBackManager.Instance.ShakeObject(PlayerData.Instance.PlayerRenderer.gameObject, 0.5f, 0.3f);
                    FeedBackManager.Instance.CallFeedBack(PlayerData.Instance.PlayerRenderer.position);
                    AttackEnemy(enemy, preDodge);
                }
            }

            
        }

        /// <summary>
        /// Ends a tripled-attack buff when the hit is dodged: damage returns to m_InitDamage and
        /// the buff effect is destroyed.
        /// </summary>
        private void RemoveFeedBackAttack()
        {
            if (GetComponent<EnnemyClass>().BuffedAttack)
            {
                m_Damage = m_InitDamage;
                GetComponent<EnnemyClass>().BuffedAttack = false;

                GameObject tempGO = GetComponent<EnnemyClass>().BuffedAttackGameObject;
                GetComponent<EnnemyClass>().BuffedAttackGameObject = null;

                Destroy(tempGO);
            }
        }

        /// <summary>
        /// Resolves a single hit in a fixed order: player dodge, attacker blindness, crit roll,
        /// damage when the target has no defense, end of the attack buff, then reset of the
        /// target's defense.
        /// </summary>
        public void AttackEnemy(ACharacter enemy, int preDoge = 0)
        {
            if(enemy.tag == "Player")
            { 
                // 2 means the dodge already succeeded in Attack or BlindnessPlusAttack; the buff
                // still ends, but no damage is dealt.
                if(preDoge == 2)
                {
                    if(GetComponent<EnnemyClass>() != null)
                    {
                        RemoveFeedBackAttack();
                    }
                    return;
                }               
                // The dodge is rolled here only when nothing rolled it before.
                if(PlayerData.Instance.HasEsquive() && preDoge == 0)
                {
                    if(GetComponent<EnnemyClass>() != null)
                    {
                        RemoveFeedBackAttack();
                    }
                    FeedBackManager.Instance.MissFeedBack(enemy.GetComponent<PlayerData>().FloatTextPosition.transform.position);
                    return;
                }
                // A blind attacker shows a miss instead of the hit animation; the blindness itself
                // is cleared just below.
                if(PlayerData.Instance.Defense <= 0 && m_Character.GetComponent<ICharacter>().IsBlind == false)
                {
                    PlayerAnimator.Instance.Animator.SetTrigger("touched");
                }
                else if(PlayerData.Instance.Defense <= 0)
                {
                    FeedBackManager.Instance.MissFeedBack(PlayerData.Instance.FloatTextPosition.transform.position);
                }
            }
            bool hasCrit = false;

            // A blind attacker loses its blindness and the hit ends here. Crit, damage, buff
            // removal and the target's defense reset are all skipped.
            if (m_Character.GetComponent<ICharacter>() != null && m_Character.GetComponent<ICharacter>().IsBlind)
            {
                if (m_Character.tag != "Player")
                {
                    m_Character.GetComponent<EnnemyClass>().BlindAnim.SetTrigger("unblind");
                }
                m_Character.GetComponent<ICharacter>().IsBlind = false;
                return;
            }

            if(enemy.tag == "Player")
            {
                PlayerRelicManager.Instance.ActiveRelics(Scene.Fight, GameEvent.UpdateLifeBar);
            }

            // Player and companion crits use the player's crit roll; enemies use their own.
            if(m_Character.tag == "Player" || m_Character.tag == "Companion")
            {
                if(PlayerData.Instance.HasCrit())
                {
                    hasCrit = true;
                    enemy.GetComponent<EnnemyClass>().GetCriticAnim().SetActive(true);
                }
            }
            else
            {
                if(GetComponent<EnnemyClass>().HasCrit())
                {
                    PlayerData.Instance.CritFX().SetActive(true);
                    hasCrit = true;
                }
            }

            // Damage applies only when the target has no defense. It is drawn between 0.85 and
            // 1.15 of m_Damage, doubled on a crit, then truncated: m_Damage 10 gives 8.5 to 11.5,
            // or 17 to 23 with a crit.
            if (enemy.Defense <= 0)
            {
                float damage = UnityEngine.Random.Range(m_Damage * 0.85f, m_Damage * 1.15f);
                if (hasCrit) 
                {
                    damage *= 2f;
                }
                StatManager.instance.Dammage = (int)damage;
                if(enemy.tag == "Player")
                    MissionManager.instance.ActiveMission(GameEvent.MobAttack, Scene.Fight, StatID.damageSubi);
                
                // Defense is at most 0 here, so subtracting it never lowers the damage; at Defense
                // 0 the full amount is taken.
                enemy.Life -= (int)damage - enemy.Defense;
                FightManager.Instance.BattleText.ShowFloatingDamage(enemy, (int)damage - enemy.Defense, (enemy.Defense > 0) ? AttackType.Blocked : AttackType.Damage); 
            }
            
            // The attack buff ends after the hit, even when defense blocked the damage.
            if(GetComponent<EnnemyClass>() != null && GetComponent<EnnemyClass>().BuffedAttack)
            {
                m_Damage = m_InitDamage;
                GetComponent<EnnemyClass>().BuffedAttack = false;
                
                GameObject tempGO = GetComponent<EnnemyClass>().BuffedAttackGameObject;
                GetComponent<EnnemyClass>().BuffedAttackGameObject = null;

                Destroy(tempGO);
            }

            // A target that had defense took no damage above, and then ResetDefense is called on
            // it.
            if (enemy.Defense > 0)
            {
                enemy.ResetDefense();
            }
        }


        public GameObject Character { get => m_Character; set => m_Character = value; }
        /// <summary>
        /// Other SkillManagers also change this value, through BoostAttack and DecreaseAttack.
        /// </summary>
        public int Damage { get => m_Damage; set => m_Damage = value; }
        public bool NoAttack { get => m_noAttack; set => m_noAttack = value; }
        public int InitDamage { get => m_InitDamage; set => m_InitDamage = value; }
        public int HealValue { get => m_Heal; set => m_Heal = value; }
        public int VampiricValue { get => m_Vampiric; set => m_Vampiric = value; }
        public bool HasVampiric { get => m_HasVampiric; set => m_HasVampiric = value; }
        public bool HasBlind { get => m_HasBlindness; set => m_HasBlindness = value; }
        public bool HasRevive { get => m_HasRevive; }
        public bool IsFinalReviveForm { get => m_IsFinalReviveForm; }
        public EnnemyClass RevivePrefab { get => m_RevivePrefab; set => m_RevivePrefab = value; }

        /// <summary>
        /// Copies only damage, the life-steal percentage and the blindness flag. m_Skills is built
        /// in Awake, so setting blindness afterwards does not add "Blindness" to the list.
        /// </summary>
        public void SetSkill(SkillManager skillManager)
        {
            m_Damage = skillManager.Damage;
            m_Vampiric = skillManager.VampiricValue;
            m_HasBlindness = skillManager.HasBlind;
        }
    }
}
