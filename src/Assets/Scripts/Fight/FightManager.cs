/*
 * Runs the side-scrolling combat loop: it fills a row of spawn slots with enemies, runs the
 * enemies' counter-attacks after each player action, applies delayed bleed damage and works out
 * which neighbours an area hit reaches. When every enemy is gone it either walks the player to
 * another group of enemies (one group per table), to a fortress boss, or to a treasure chest
 * chosen through TreasureManager. Other scripts reach it through the static Instance and drive it
 * through FightLevel, IncreaseNumberAttack, RemoveEnnemy and the enemy-list accessors. Enemy slot
 * positions are read back from each enemy's parent name, which is parsed as an index into
 * m_SpawnPoints.
 */
using System.Collections.Generic;
using ActionPoint;
using Cinemachine;
using Ennemy;
using Game;
using Item;
using Player;
using UnityEngine;
using UnityEngine.UI;
using VideoCamera;
using Interface;

namespace Fight
{
    public class FightManager : MonoBehaviour
    {
        /// <summary>
        /// Set to the level number by StartFight and zeroed whenever the component is enabled.
        /// </summary>
        [SerializeField]
        protected int m_NumberOfHits;
        [SerializeField]
        protected int m_IslandDifficulty;
        [SerializeField]
        protected int m_IslandBackground;
        [SerializeField]
        protected Transform[] m_SpawnPoints;
        [SerializeField]
        protected List<EnnemyClass> m_Ennemy;
        [SerializeField]
        protected PlayerData m_Player;
        [SerializeField]
        protected List<GameObject> m_EnnemyPrefab;
        [SerializeField]
        protected int m_MaximumIndex;
        [SerializeField]
        protected Sprite[] m_SpriteIslandBackground;
        [SerializeField]
        protected GameObject m_ImgIslandBackground;
        [SerializeField]
        protected Transform m_TargetTreasur;
        [SerializeField]
        protected Transform m_SpawnTreasur;
        [SerializeField]
        protected GameObject m_TreasurPrefab;
        [SerializeField]
        protected GameObject m_FightPanel;
        [SerializeField]
        protected PoolBattleFloatingText m_BattleText;
        [SerializeField]
        protected GameObject m_SpawnBackGround;
        [SerializeField]
        protected CameraManager m_CamManager;
        /// <summary>
        /// Cached in Start and restored by InitBackground so every new fight shows the background
        /// at its starting place.
        /// </summary>
        protected Vector3 m_InitIslandBackgroundPosition;
        protected GameObject m_Treasure;
        /// <summary>
        /// Set only by FightLevel and cleared by SelectBoss; when true, clearing the last table
        /// leads to the boss instead of a chest.
        /// </summary>
        protected bool m_Fortress;
        /// <summary>
        /// Number of enemy groups left to clear in the current level; CheckIfNewTable decrements it
        /// after each cleared group.
        /// </summary>
        protected int m_NbTable;
        protected int m_IslandBackGroundIndex;
        /// <summary>
        /// When true, the next enemy created is hidden briefly and revealed with a smoke effect;
        /// each creation path clears it after one use.
        /// </summary>
        protected bool m_invoke = false;
        [SerializeField]
        protected Transform m_PlayerTarget;
        /// <summary>
        /// Player start position, restored before every fight and after each walk between tables.
        /// </summary>
        protected Vector3 m_InitPlayerPos;

        [SerializeField]
        protected bool m_tutorial;
        protected int m_tutorialIndex;
        protected bool m_lastFight;

        [Header("ExplorerTest")]
        [SerializeField]
        protected bool m_Explorer;

        /// <summary>
        /// Characters hit by bleed during the current turn; BleedDamages moves them into
        /// m_BleedNextTurns so the damage lands one turn later.
        /// </summary>
        protected List<ACharacter> m_ListBleeds = new List<ACharacter>();
        protected List<ACharacter> m_BleedNextTurns = new List<ACharacter>();

        /// <summary>
        /// Set in Awake, so it points to the last FightManager that woke.
        /// </summary>
        public static FightManager Instance;

        protected bool m_tresurFortress;
        /// <summary>
        /// True only while StartFight runs; IEPetitPas keeps walking while it is set.
        /// </summary>
        private bool m_Reset;

        /// <summary>
        /// When true, FindTreasur stops before any chest or walking logic.
        /// </summary>
        private bool m_DontMoove;

        private void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        void Start()
        {
            // Cache the starting positions here so later fights can snap the background and player
            // back to them.
            m_InitIslandBackgroundPosition = m_ImgIslandBackground.transform.position;
            m_InitPlayerPos = m_Player.PlayerRenderer.position;
        }

        private void OnEnable()
        {
            m_NumberOfHits = 0;
        }

        private void Update()
        {
            // Pressing N skips straight to the next table exactly as clearing one would.
            if (Input.GetKeyDown(KeyCode.N))
            {
                CheckIfNewTable();
            }
        }


        /// <summary>
        /// Sets up a new enemy group for the current table. Old enemies are destroyed before the
        /// new group is created so GetSimpleSpawner sees empty slots, and the previous chest is
        /// destroyed so it does not linger behind the new background.
        /// </summary>
        public void StartFight(int level)
        {
            m_Reset = true;
            PlayerAnimator.Instance.Animator.Rebind();

            // New lists rather than Clear, so any references handed out through ListBleeds keep
            // their old contents.
            m_ListBleeds = new List<ACharacter>();
            m_BleedNextTurns = new List<ACharacter>();

            PAManager.Instance.ResetPa();
            InterfaceManager.Instance.UpdatePAUI();
            m_FightPanel.SetActive(true);
            m_NumberOfHits = level;
            ResetEnnemy();
            CreateEnemies();

            m_IslandBackground = Random.Range(0, m_SpriteIslandBackground.Length);

            GameObject island = GameManager.Instance.RandomBackground();
            InitBackground(island);



            Destroy(m_Treasure);
            m_CamManager.ActivePirateCamera();
            m_Player.PlayerRenderer.position = m_InitPlayerPos;
            m_invoke = false;
            if (PlayerData.Instance.Companion != null)
            {
                PlayerData.Instance.Companion.StartFight();
            }

            // Cleared at the end so IEPetitPas can stop once the player reaches the chest.
            m_Reset = false;
        }


        /// <summary>
        /// Clears the board and player position for an event without starting a new fight.
        /// </summary>
        public void ResetPositionForEvent()
        {
            ResetEnnemy();
            Destroy(m_Treasure);
            m_Player.PlayerRenderer.position = m_InitPlayerPos;
        }

        /// <summary>
        /// Used when a level has no tables: clears any enemies and goes straight to the treasure
        /// step.
        /// </summary>
        public void BeginWithTreasur()
        {
            m_FightPanel.SetActive(true);
            ResetEnnemy();
            m_IslandBackground = Random.Range(0, m_SpriteIslandBackground.Length);

            Destroy(m_Treasure);
            FindTreasur();
        }

        public void EndFight()
        {
            InterfaceManager.Instance.EnableGameOverPanel(false);
            m_FightPanel.SetActive(false);
        }


        /// <summary>
        /// Deals 10% of max life to every character queued last turn, then promotes this turn's
        /// queue. Example: MaxLife 55 gives 10*55/100, truncated to 5 damage. Dead or destroyed
        /// characters are skipped but still dropped from the queue.
        /// </summary>
        protected void BleedDamages()
        {
            foreach (ACharacter charac in m_BleedNextTurns)
            {
                if (charac == null || charac.Life <= 0)
                    continue;
                float damage = 10 * charac.MaxLife / 100;

                BattleText.ShowFloatingDamage(charac, (int)damage, AttackType.Damage);
                charac.BleedAnimation.SetActive(true);

                charac.Life -= (int)damage;


            }

            // Promote after dealing damage, so a character added this turn is hurt only on the
            // next call.
            m_BleedNextTurns.Clear();
            foreach (ACharacter charac in m_ListBleeds)
            {
                m_BleedNextTurns.Add(charac);
            }

            m_ListBleeds.Clear();


        }

        /// <summary>
        /// Passes an area hit to the nearest enemy on each side of a single-slot enemy. Example:
        /// with four slots and the hit enemy in slot 2, slot 1 is hit if used; otherwise slot 0 is
        /// hit only if it holds a two-slot enemy, whose body covers slot 1. On the right, slot 3 is
        /// hit if used; the two-away check is skipped because 2 is not below 4 - 2.
        /// </summary>
        public void Zoned(EnnemyClass enemy)
        {

            // The parent's name is the slot index; a non-numeric name makes int.Parse throw.
            if (int.Parse(enemy.transform.parent.name) > 0)
            {

                if (m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 1].childCount > 0)
                {
                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 1].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();
                    mob.AttackedInZone();
                }

                else if (int.Parse(enemy.transform.parent.name) - 1 > 0 && m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 2].childCount > 0)
                {
                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 2].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();

                    if (mob.DoubleCase)
                    {
                        mob.AttackedInZone();
                    }
                }

            }

            // The upper bound keeps index + 1 inside m_SpawnPoints.
            if (int.Parse(enemy.transform.parent.name) < (m_SpawnPoints.Length - 1))
            {

                if (m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 1].childCount > 0)
                {
                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 1].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();
                    mob.AttackedInZone();
                }
                else if (int.Parse(enemy.transform.parent.name) < (m_SpawnPoints.Length - 2) && m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 2].childCount > 0)
                {

                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 2].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();

                    if (mob.DoubleCase)
                    {
                        mob.AttackedInZone();
                    }

                }

            }
        }
        /// <summary>
        /// Same neighbour search as Zoned, but for an enemy that fills two slots, so the checks
        /// start two slots away on each side and fall back to three slots away only for another
        /// two-slot enemy.
        /// </summary>
        public void ZonedDouble(EnnemyClass enemy)
        {

            if (int.Parse(enemy.transform.parent.name) - 1 > 0)
            {

                if (m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 2].childCount > 0)
                {
                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 2].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();
                    mob.AttackedInZone();
                }

                else if (int.Parse(enemy.transform.parent.name) - 2 > 0 && m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 3].childCount > 0)
                {
                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) - 3].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();

                    if (mob.DoubleCase)
                    {
                        mob.AttackedInZone();
                    }
                }

            }

            if (int.Parse(enemy.transform.parent.name) < (m_SpawnPoints.Length - 2))
            {

                if (m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 2].childCount > 0)
                {
                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 2].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();
                    mob.AttackedInZone();
                }
                else if (int.Parse(enemy.transform.parent.name) < (m_SpawnPoints.Length - 3) && m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 3].childCount > 0)
                {

                    EnnemyClass mob = m_SpawnPoints[int.Parse(enemy.transform.parent.name) + 3].transform.GetChild(0).gameObject.GetComponent<EnnemyClass>();

                    if (mob.DoubleCase)
                    {
                        mob.AttackedInZone();
                    }

                }

            }
        }

        /// <summary>
        /// Returns true when no enemy has a Priority above the given value, so only top-priority
        /// enemies can be targeted. Example: asking with 1 against enemies of priority 0 and 2
        /// returns false and highlights the priority 2 enemy. The player's CantPrio flag skips the
        /// check.
        /// </summary>
        public bool CheckPriority(int priority)
        {
            if (PlayerData.Instance.CantPrio)
            {
                return true;
            }
            bool ok = true;

            List<EnnemyClass> higherPriorityEnemies = new List<EnnemyClass>();
            for (int x = 0; x < m_Ennemy.Count; x++)
            {
                if (m_Ennemy[x].Priority > priority)
                {
                    higherPriorityEnemies.Add(m_Ennemy[x]);
                    ok = false;
                }

            }

            if (!ok)
            {


                ShowPrio(higherPriorityEnemies);
            }


            return ok;
        }

        /// <summary>
        /// Shows the error UI and lights the priority marker of each given enemy that has one.
        /// </summary>
        public void ShowPrio(List<EnnemyClass> enemies)
        {
            InterfaceManager.Instance.ActiveError();
            for (int x = 0; x < enemies.Count; x++)
            {
                if (enemies[x].FeedBackPrio != null)
                {
                    enemies[x].FeedBackPrio.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Advances one turn after a player action. Bleed damage is delayed 0.3 s, the companion's
        /// counter drops, and each enemy whose counter says it can attack is queued, has its
        /// counter reset and blocks clicks. Every live enemy then advances its timer.
        /// </summary>
        public void IncreaseNumberAttack()
        {
            Invoke("BleedDamages", .3f);
            List<EnnemyClass> attackers = new List<EnnemyClass>();
            if (PlayerData.Instance.Companion != null)
            {
                PlayerData.Instance.Companion.CurrentTurn--;
            }

            for (int i = 0; i < m_Ennemy.Count; i++)
            {
                if (m_Ennemy[i] != null)
                {
                    if (m_Ennemy[i].CheckIfCanAttack())
                    {
                        attackers.Add(m_Ennemy[i]);
                        EnableButton(false);
                        m_Ennemy[i].NbTurnToZero();
                    }
                    m_Ennemy[i].PlayChrono();
                }
            }
            // The coroutine runs even with no attackers, so clicks and the fight card are restored
            // about a second later.
            if (m_Ennemy.Count > 0)
            {
                StartCoroutine(WaitBeforeAttack(attackers, PlayerData.Instance.Companion));
            }
        }

        /// <summary>
        /// Hides the stun effect on every enemy in the list.
        /// </summary>
        public void ResetStuned()
        {
            for (int i = 0; i < m_Ennemy.Count; i++)
            {
                {
                    m_Ennemy[i].FxStuned.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Counts stunned enemies out, so their attack counters stay as they are.
        /// </summary>
        public void DecreaseNumberAttack()
        {
            foreach (EnnemyClass enemy in m_Ennemy)
            {
                if (!enemy.Stuned)
                {
                    enemy.CurrentTurn--;
                }
            }
        }

        /// <summary>
        /// Plays the enemy phase: the companion acts first if it is its turn, then each attacker
        /// shows its attack sprite, waits one second and attacks. Attackers run from the end of the
        /// list, so enemies later in m_Ennemy strike first. If the player's life reaches zero the
        /// game-over call ends the coroutine at once.
        /// </summary>
        System.Collections.IEnumerator WaitBeforeAttack(List<EnnemyClass> enemies, CompanionManager companion = null)
        {
            EnableButton(false);
            if (companion != null && PlayerData.Instance.Companion.IsCurrentTurn)
            {
                yield return new WaitForSeconds(.5f);
                companion.ActivateTurn();
            }
            InterfaceManager.Instance.EnableFightCard(false);

            bool hasAttack = false;

            for (int i = (enemies.Count - 1); i >= 0; i--)
            {

                // Enemies killed during earlier waits are skipped.
                if (enemies[i] == null || enemies[i].Life <= 0)
                    continue;
                enemies[i].EnableSpriteAttack(true);
                if (enemies[i].UI_AttackICON.GetComponent<Animator>() != null)
                {
                    enemies[i].UI_AttackICON.GetComponent<Animator>().SetTrigger("Done");
                    m_CamManager.ActiveEnemyCamera();
                }
                yield return new WaitForSeconds(1f);



                // Checked again because the enemy can be destroyed during the one-second wait.
                if (enemies[i] != null)
                {
                    hasAttack = true;
                    enemies[i].EnableSpriteAttack(false);
                    enemies[i].Attack();
                    if (PlayerData.Instance.Life <= 0)
                    {
                        GameManager.Instance.GameOver();
                        yield break;
                    }
                    CameraManager.Instance.ShakeCamera(.3f, 2f, .5f);
                }
            }


            // The camera returns to the player only if at least one attack was made.
            if (hasAttack)
            {
                Invoke("ActivePlayerCamera", 1f);
            }
            yield return new WaitForSeconds(1f);
            InterfaceManager.Instance.EnableFightCard(true);
            EnableButton(true);

        }

        /// <summary>
        /// Turns enemy 2D colliders on or off, which is how enemies are made clickable or not
        /// during enemy turns and delayed spawns.
        /// </summary>
        public void EnableButton(bool enable)
        {
            for (int i = 0; i < m_Ennemy.Count; i++)
            {
                if (m_Ennemy[i] != null)
                {
                    m_Ennemy[i].gameObject.GetComponent<Collider2D>().enabled = enable;
                }

            }
        }

        /// <summary>
        /// Removes a defeated enemy and, if nothing live is left, moves on. With no tables left and
        /// no fortress it goes straight to the chest; in every other win case CheckIfNewTable
        /// counts down the tables and picks the next step.
        /// </summary>
        public void RemoveEnnemy(EnnemyClass enemy)
        {
            m_Ennemy.Remove(enemy);
            if (CheckIfWin() && m_NbTable <= 0 && !m_Fortress)
            {
                m_CamManager.ActiveDefaultCamera();
                FindTreasur();
            }
            else if (CheckIfWin() && !m_Fortress)
            {
                m_CamManager.ActiveDefaultCamera();
                CheckIfNewTable();
            }
            else if (CheckIfWin() && m_Fortress)
            {
                m_CamManager.ActiveDefaultCamera();
                CheckIfNewTable();
            }
        }

        /// <summary>
        /// True when every entry is null or destroyed; Unity's bool conversion treats a destroyed
        /// object as false. An empty list counts as a win.
        /// </summary>
        protected bool CheckIfWin()
        {
            for (int i = 0; i < m_Ennemy.Count; i++)
            {
                if (m_Ennemy[i])
                {
                    return false;
                }
            }

            return true;
        }

        public void LastFight()
        {
            m_lastFight = true;
        }

        /// <summary>
        /// Takes the enemy group from GameManager, or from ExplorerManager when m_Explorer is set,
        /// and places each enemy by its size. An enemy that finds no free slot is silently not
        /// created.
        /// </summary>
        protected void CreateEnemies()
        {
            List<EnnemyClass> ennemies;
            if (!m_Explorer)
            {
                ennemies = GameManager.Instance.RandomEnnemy().GetComponent<EnnemyGroup>().GetEnnemy();
            }
            else
            {
                ennemies = ExplorerManager.instance.CurrentGroup.GetComponent<EnnemyGroup>().GetEnnemy();
            }

            for (int i = 0; i < ennemies.Count; i++)
            {
                if (ennemies[i].DoubleCase)
                    CreateDoubleMob(ennemies[i]);
                else
                    CreateSimpleMob(ennemies[i]);

            }
        }

        /// <summary>
        /// Returns the first slot that is empty and not covered by a two-slot enemy in the slot
        /// next to it, or null if none fits. Each skipped slot increments index, so index equals
        /// the position of tran. Example: a two-slot enemy parented to slot 0 makes slot 0 used and
        /// slot 1 covered, so slot 2 is returned if slot 3 holds no two-slot enemy.
        /// </summary>
        public Transform GetSimpleSpawner()
        {
            Transform spawner = null;
            int index = 0;
            foreach (Transform tran in m_SpawnPoints)
            {
                if (tran.childCount > 0)
                {
                    index++;
                }
                else if ((index - 1 >= 0) && (m_SpawnPoints[index - 1].childCount > 0) && (m_SpawnPoints[index - 1].GetChild(0).GetComponent<EnnemyClass>().DoubleCase))
                {
                    index++;
                }
                else if ((index + 1 < m_SpawnPoints.Length) && (m_SpawnPoints[index + 1].childCount > 0) && (m_SpawnPoints[index + 1].GetChild(0).GetComponent<EnnemyClass>().DoubleCase))
                {
                    index++;
                }
                else
                {
                    return tran;
                }
            }

            return spawner;


        }


        /// <summary>
        /// Places a one-slot enemy on the slot from GetSimpleSpawner, offset by the prefab's own
        /// position, and returns false when no slot is free. New enemies start with a turn counter
        /// of zero.
        /// </summary>
        public bool CreateSimpleMob(EnnemyClass prefabEnemy)
        {

            Transform spawner = GetSimpleSpawner();
            if (spawner != null)
            {
                if (!m_invoke)
                {
                    GameObject ennemy = Instantiate(prefabEnemy.gameObject, spawner.position + prefabEnemy.transform.position, prefabEnemy.gameObject.transform.rotation, spawner);
                    m_Ennemy.Add(ennemy.GetComponent<EnnemyClass>());
                    ennemy.GetComponent<EnnemyClass>().CurrentTurn = 0;
                }
                else
                {
                    GameObject ennemy = Instantiate(prefabEnemy.gameObject, spawner.position + prefabEnemy.transform.position, prefabEnemy.gameObject.transform.rotation, spawner);
                    m_Ennemy.Add(ennemy.GetComponent<EnnemyClass>());
                    ennemy.GetComponent<EnnemyClass>().CurrentTurn = 0;
                    EnableButton(false);
                    FeedBackManager.Instance.InvokeFeedBack(spawner.position, 3f);
                    StartCoroutine(InstantiateMob(spawner.gameObject, spawner.position, prefabEnemy, .8f, ennemy));
                    m_invoke = false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Places a two-slot enemy across slots 0-1 or 2-3 and needs at least four spawn points.
        /// The 0-1 check runs last, so it wins when both pairs are free. The enemy is parented to
        /// slot 0 or slot 3 and drawn at the x midpoint of the pair.
        /// </summary>
        public bool CreateDoubleMob(EnnemyClass prefabEnemy)
        {
            Transform spawner = null, spawnerNext = null;
            if (m_SpawnPoints[2].childCount == 0 && m_SpawnPoints[3].childCount == 0)
            {
                spawner = m_SpawnPoints[3];
                spawnerNext = m_SpawnPoints[2];
            }
            if (m_SpawnPoints[0].childCount == 0 && m_SpawnPoints[1].childCount == 0)
            {
                spawner = m_SpawnPoints[0];
                spawnerNext = m_SpawnPoints[1];
            }
            if (spawner == null)
            {
                return false;
            }
            Vector3 spawnerPos = new Vector3((spawner.position.x + spawnerNext.position.x) / 2, spawner.position.y, spawner.position.z);
            if (!m_invoke)
            {
                GameObject ennemy = Instantiate(prefabEnemy.gameObject, spawnerPos + prefabEnemy.transform.position, prefabEnemy.gameObject.transform.rotation, spawner);
                m_Ennemy.Add(ennemy.GetComponent<EnnemyClass>());
                ennemy.GetComponent<EnnemyClass>().CurrentTurn = 0;
            }
            else
            {
                FeedBackManager.Instance.InvokeFeedBack(spawnerPos, 3f);
                GameObject ennemy = Instantiate(prefabEnemy.gameObject, spawnerPos + prefabEnemy.transform.position, prefabEnemy.gameObject.transform.rotation, spawner);
                ennemy.GetComponent<EnnemyClass>().CurrentTurn = 0;
                m_Ennemy.Add(ennemy.GetComponent<EnnemyClass>());
                StartCoroutine(InstantiateMob(spawner.gameObject, spawnerPos, prefabEnemy, .8f, ennemy));
                m_invoke = false;
            }

            return true;
        }

        /// <summary>
        /// Keeps a spawned enemy hidden for the delay, then shows it, restarts its animator, plays
        /// smoke at the spawn position and makes enemies clickable again.
        /// </summary>
        System.Collections.IEnumerator InstantiateMob(GameObject parent, Vector3 position, EnnemyClass enemi, float delay, GameObject go)
        {
            go.SetActive(false);
            yield return new WaitForSeconds(delay);
            go.SetActive(true);
            go.GetComponent<EnnemyClass>().AnimController.Rebind();
            FeedBackManager.Instance.CallFxSmoke(position, 0.3f);
            EnableButton(true);
        }

        /// <summary>
        /// Set from outside to make the next created enemy use the delayed spawn path.
        /// </summary>
        public bool IsInvoke { get { return m_invoke; } set { m_invoke = value; } }

        /// <summary>
        /// Destroys every live enemy and empties the list so spawn slots are free again.
        /// </summary>
        protected void ResetEnnemy()
        {
            for (int i = 0; i < m_Ennemy.Count; i++)
            {
                if (m_Ennemy[i] != null)
                {
                    PlayerAnimator.Instance.Animator.ResetTrigger("attack");
                    Destroy(m_Ennemy[i].gameObject);
                }

            }
            m_Ennemy.Clear();
        }

        private void LoadWinScene()
        {
            // Loads the scene at build index 4 using the older Application API.
            Application.LoadLevel(4);
        }

        /// <summary>
        /// Handles the end of a level. On the last fight it fades, stores 0 under the Continu key
        /// and loads the win scene after 1.5 s, but still runs the rest unless DontMoove is set.
        /// Without a chest or boss the player walks forward and gets the choice panel; otherwise a
        /// chest is spawned and the player walks to it, or, for a boss, the win panel opens.
        /// </summary>
        protected void FindTreasur()
        {
            if (m_lastFight)
            {
                FeedBackManager.Instance.FadeScreen(true, 0f);
                PlayerPrefs.SetInt("Continu", 0);
                Invoke("LoadWinScene", 1.5f);
            }

            if (m_DontMoove)
                return;

            TreasureManager.Instance.InitTreasur();
            if (!TreasureManager.Instance.HasChest() && !TreasureManager.Instance.Boss)

            {
                StartCoroutine(WaitBeforeResetUi());
                PetitPas();
            }

            else
            {
                GameObject chestPrefab;
                // Prefab index 2 is used for a boss or boss relic, 1 for a relic and 0 for a plain
                // chest.
                if (TreasureManager.Instance.Boss || TreasureManager.Instance.BossRelic())
                {
                    chestPrefab = TreasureManager.Instance.GetPrefabTreasur(2);
                    TreasureManager.Instance.SetHasRelic(true);

                }
                else if (TreasureManager.Instance.HasRelic())
                {
                    chestPrefab = TreasureManager.Instance.GetPrefabTreasur(1);
                    TreasureManager.Instance.SetHasRelic(true);
                }
                else
                {
                    chestPrefab = TreasureManager.Instance.GetPrefabTreasur(0);

                }
                m_tresurFortress = false;
                StartCoroutine(WaitBeforeResetUi());



                if (chestPrefab != null)
                {
                    m_Treasure = Instantiate(chestPrefab, m_SpawnTreasur.position, Quaternion.identity);
                    // Parented to the background so the chest keeps its place relative to the
                    // island.
                    m_Treasure.transform.parent = m_ImgIslandBackground.transform;
                }
                InterfaceManager.Instance.NextStep.SetTrigger("nextStep");
                if (!TreasureManager.Instance.Boss)
                {
                    StartCoroutine(MoveToPosition());
                }
                else
                {
                    InterfaceManager.Instance.OpenWinPanel();
                }

            }


        }

        /// <summary>
        /// Lets the boss flow walk the player to the chest once the boss is done.
        /// </summary>
        public void EndBoss()
        {
            StartCoroutine(MoveToPosition());
        }

        System.Collections.IEnumerator WaitBeforeResetUi()
        {
            yield return new WaitForSeconds(.6f);
        }

        /// <summary>
        /// Puts the background back at its cached position and swaps its spawned child for the
        /// given island; old children are destroyed before the new one is created.
        /// </summary>
        public void InitBackground(GameObject islandBackground)
        {
            m_ImgIslandBackground.transform.position = m_InitIslandBackgroundPosition;

            foreach (Transform transfo in m_SpawnBackGround.transform)
            {
                Destroy(transfo.gameObject);
            }

            Instantiate(islandBackground, Vector3.zero, Quaternion.identity, m_SpawnBackGround.transform);
        }

        /// <summary>
        /// Entry point for a level with nbTable groups of enemies. Zero or fewer tables skips
        /// fighting and goes to the treasure. Example: nbTable 3 gives three fights, because
        /// RemoveEnnemy calls CheckIfNewTable while the count is still above zero.
        /// </summary>
        public void FightLevel(int nbTable, bool isFortress, int indexBackground)
        {
            m_IslandBackGroundIndex = indexBackground;
            if (nbTable <= 0)
            {
                BeginWithTreasur();
                return;
            }

            // Only sets the flag; a non-fortress call leaves an earlier true value until
            // SelectBoss clears it.
            if (isFortress)
            {
                m_Fortress = true;
            }
            m_NbTable = nbTable;
            StartFight(GameManager.Instance.CurrentLevel);

        }

        /// <summary>
        /// Counts down one cleared table and clears the board. If tables remain, the player walks
        /// to the next fight; at zero, a fortress leads to the boss and anything else leads to the
        /// treasure.
        /// </summary>
        private void CheckIfNewTable()
        {
            m_NbTable--;

            ResetEnnemy();
            if (m_NbTable > 0)
            {
                StartCoroutine(MovePlayer(false));
            }
            else
            {
                if (m_Fortress)
                {
                    PlayerAnimator.Instance.Animator.ResetTrigger("attack");
                    StartCoroutine(MovePlayer(true));
                }
                else
                {
                    FindTreasur();
                }

            }

        }
        /// <summary>
        /// Fades, walks the player toward m_PlayerTarget at 30 units per second until within 15
        /// units, then starts the next fight or the boss. Afterwards the player snaps back to the
        /// start position and the fade is lifted.
        /// </summary>
        System.Collections.IEnumerator MovePlayer(bool toBoss)
        {

            yield return new WaitForSeconds(.6f);
            FeedBackManager.Instance.FadeScreen(true, .5f);
            PlayerAnimator.Instance.Animator.ResetTrigger("attack");
            PlayerAnimator.Instance.Animator.SetBool("walk", true);
            InterfaceManager.Instance.NextStep.SetTrigger("nextStep");

            while (Vector3.Distance(m_Player.PlayerRenderer.position, m_PlayerTarget.position) > 15f)
            {
                float step = 30 * Time.deltaTime;
                m_Player.PlayerRenderer.position = Vector3.MoveTowards(m_Player.PlayerRenderer.position, m_PlayerTarget.position, step);
                yield return null;
            }
            PlayerAnimator.Instance.Animator.SetBool("walk", false);
            PlayerAnimator.Instance.Animator.ResetTrigger("attack");
            if (!toBoss)
            {
                StartFight(GameManager.Instance.CurrentLevel);
            }


            else
            {
                SelectBoss();
            }
            m_Player.PlayerRenderer.position = m_InitPlayerPos;
            FeedBackManager.Instance.FadeScreen(false, 0f);
        }

        /// <summary>
        /// Switches to the follow camera and walks the player toward the chest spawn's parent until
        /// within 25 units.
        /// </summary>
        protected System.Collections.IEnumerator MoveToPosition()
        {
            yield return new WaitForSeconds(.6f);
            CameraManager.Instance.ActiveFollowCamera();
            PlayerAnimator.Instance.Animator.ResetTrigger("attack");
            PlayerAnimator.Instance.Animator.SetBool("walk", true);
            while (Vector3.Distance(m_Player.PlayerRenderer.transform.position, m_SpawnTreasur.transform.parent.position) > 25f)
            {
                float step = 30 * Time.deltaTime;
                m_Player.PlayerRenderer.transform.position = Vector3.MoveTowards(m_Player.PlayerRenderer.transform.position, m_SpawnTreasur.transform.parent.position, step);
                yield return null;
            }
            PlayerAnimator.Instance.Animator.SetBool("walk", false);
            PlayerAnimator.Instance.Animator.ResetTrigger("attack");
        }
        public void PetitPas()
        {
            StartCoroutine(IEPetitPas());
        }

        public void PlayPlayerAnim(string trigger)
        {
            PlayerAnimator.Instance.Animator.SetTrigger(trigger);
        }

        /// <summary>
        /// Walks the player toward the chest spawn's parent until within 75 units, and keeps
        /// walking while a fight is being set up. It then opens the treasure choice panel.
        /// </summary>
        protected System.Collections.IEnumerator IEPetitPas()
        {
            yield return new WaitForSeconds(.6f);
            PlayerAnimator.Instance.Animator.ResetTrigger("attack");
            PlayerAnimator.Instance.Animator.SetBool("walk", true);

            while (Vector3.Distance(m_Player.PlayerRenderer.transform.position, m_SpawnTreasur.transform.parent.position) > 75f || m_Reset)
            {

                float step = 30 * Time.deltaTime;
                m_Player.PlayerRenderer.transform.position = Vector3.MoveTowards(m_Player.PlayerRenderer.transform.position, m_SpawnTreasur.transform.parent.position, step);
                yield return null;
            }
            PlayerAnimator.Instance.Animator.SetBool("walk", false);

            TreasureManager.Instance.ShowChoicePanel();

            PlayerAnimator.Instance.Animator.ResetTrigger("attack");
        }

        /// <summary>
        /// Clears the fortress flag so a later level does not lead to the boss again, then passes
        /// control to TreasureManager.
        /// </summary>
        private void SelectBoss()
        {
            m_Fortress = false;
            m_tresurFortress = true;
            TreasureManager.Instance.EndForteress();
        }

        public int NumberOfHits { get { return m_NumberOfHits; } set { m_NumberOfHits = value; } }
        public int IslandDifficulty { get { return m_IslandDifficulty; } set { m_IslandDifficulty = value; } }
        public List<EnnemyClass> Ennemy { get { return m_Ennemy; } set { m_Ennemy = value; } }

        public PoolBattleFloatingText BattleText { get { return m_BattleText; } }

        public void ActivePlayerCamera()
        {
            m_CamManager.ActivePirateCamera();
        }

        public void ActiveDefaultCamera()
        {
            m_CamManager.ActiveDefaultCamera();
        }
        public void ActiveEnemyCamera()
        {
            m_CamManager.ActiveEnemyCamera();
        }

        #region Tutorial

        private void StartTutorial()
        {

            // Moves the tutorial index to step 4.
            m_tutorialIndex = 4;
        }



        #endregion

        /// <summary>
        /// Characters that bleed this turn; BleedDamages hurts them on the following turn.
        /// </summary>
        public List<ACharacter> ListBleeds { get { return m_ListBleeds; } set { m_ListBleeds = value; } }

        /// <summary>
        /// Returns the spawn slot at index; the index must be inside m_SpawnPoints.
        /// </summary>
        public Transform GetSpawn(int index)
        {
            return m_SpawnPoints[index];
        }

        public void AddEnnemy(EnnemyClass ennemy)
        {
            m_Ennemy.Add(ennemy);
        }

        public void RemoveInListEnnemy(EnnemyClass ennemy)
        {
            m_Ennemy.Remove(ennemy);
        }

        /// <summary>
        /// Order in m_Ennemy sets attack order, since WaitBeforeAttack runs attackers from the end
        /// of the list.
        /// </summary>
        public void AddEnnemyAtIndex(EnnemyClass ennemy, int index)
        {
            m_Ennemy.Insert(index, ennemy);
        }

        public int GetIndexInListEnnemy(EnnemyClass ennemy)
        {
            return m_Ennemy.IndexOf(ennemy);
        }

        /// <summary>
        /// Set from outside to stop FindTreasur from spawning chests or moving the player.
        /// </summary>
        public bool DontMoove { get { return m_DontMoove; } set { m_DontMoove = value; } }
    }
}
