/*
 * Runs the reward flow after an island. InitTreasur uses the game's luck to roll whether there is
 * a chest, a relic choice or a boss chest, and how much gold the chest holds. Loot then shows the
 * gold, and ShowNextPanel either offers two relic cards or opens the leave panel. The gold, chest
 * and relic flags are shared state: InitTreasur and Boss set them, ShowGolds, ShowNextPanel and
 * GetRelics read them, and ResetValueChest clears them when the player leaves. Leaving runs one of
 * two coroutines, to the shop or to the next island; each saves, fades the screen, removes the
 * chest and canvases after 1.5 seconds, and advances the level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Interfaces;
using Fight;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Event = Game.GameEvent;
using Random = UnityEngine.Random;

namespace Item
{
    public class TreasureManager : MonoBehaviour
    {
        [SerializeField] protected RelicManager m_RelicManager;
    
        [SerializeField] protected GameObject m_Panel;

        [Header("Gold")] 
        [SerializeField] protected int m_GoldMultiplier = 3;
        [SerializeField] protected GameObject m_CanvasGold;
        [SerializeField] protected Animator m_GoldAnimator;
        [SerializeField] protected Text m_GoldText;
        [SerializeField] protected Text m_PaGoldText;
        [SerializeField] protected Text m_NumberPa;
        [SerializeField] protected Button m_GoldButton;

        /// <summary>
        /// Gold in the current chest. InitTreasur sets it, or ShowGolds on a boss island; ShowGolds
        /// adds the bonus, ConfirmGoldAction pays it out and ResetValueChest sets it to zero.
        /// </summary>
        protected int m_Golds;

        [Header("Relics")] 
        [SerializeField] protected GameObject m_CanvasRelics;
        [SerializeField] protected RelicInterface[] m_relicsData;

        [SerializeField] protected Button m_FirstRelicButton;
        [SerializeField] protected Button m_SecondRelicButton;

        [SerializeField] protected Button m_ConfirmFirstRelic;
        [SerializeField] protected Button m_ConfirmSecondRelic;

        [SerializeField] protected Animator m_RelicAnimator;
        [SerializeField] protected Transform m_RelicParent;
    
        [SerializeField] protected GameObject[] m_Cards;

        /// <summary>
        /// The card the player has highlighted: 1 or 2, matching the buttons, or 0 after
        /// ResetAnimator when none is chosen.
        /// </summary>
        protected int m_IdSelected;
    
        /// <summary>
        /// Relics instantiated by ShowRelics, in card order, so index idRelic - 1 turns a 1-based
        /// button id into its relic.
        /// </summary>
        protected List<Relic> m_Relics;
        /// <summary>
        /// True when this chest offers a relic choice. InitTreasur rolls it or SetHasRelic sets it,
        /// and ShowNextPanel clears it once the relics are shown.
        /// </summary>
        protected bool m_HasRelic;
        protected bool m_Forteress;

        [SerializeField] protected GameObject[] m_TreasurPrefab;

        protected bool m_Relic = false;

        [SerializeField] protected GameObject m_ChoicePanel;

        [SerializeField] private Button[] m_ButtonPannel;

        [SerializeField] protected Animator m_AnimatorChoice;

        [SerializeField] protected bool m_IsBoss;
        
        /// <summary>
        /// Six glow objects, three per card slot, used by GetVisualEffectRelic: the index is slot *
        /// 3, plus 0 for Common, 1 for Rare or 2 for Boss.
        /// </summary>
        [SerializeField] protected GameObject[] m_VisualEffectRelic;

        protected bool m_HasChest = false;

        private Game.Rarity RarityChest;

        /// <summary>
        /// True when InitTreasur rolled a boss chest at luck 9. Like a boss island, it makes the
        /// relic offer include a Boss relic and sets the gold to 200 to 499.
        /// </summary>
        protected bool m_BossChest;

        /// <summary>
        /// Gold chest icons, one shown at a time by SetGoldIcon: 0 for a plain chest, 1 when a
        /// relic is offered, 2 for boss gold.
        /// </summary>
        [SerializeField] protected GameObject[] m_GoldsIcon;

        /// <summary>
        /// Assigned in Awake, so it refers to the manager that awoke last.
        /// </summary>
        public static TreasureManager Instance;
    
    
        private void Awake()
        {
            Instance = this;
           
        }

        // Start is called before the first frame update
        protected void Start()
        {
            // ShowRelics clears this list, so it must not run before Start has created it.
            m_Relics = new System.Collections.Generic.List<Relic>();

            m_GoldButton.onClick.AddListener(ConfirmGoldAction);
            // The listeners pass 1-based ids. The same ids build the animator trigger names and,
            // minus one, index into m_Relics.
            m_FirstRelicButton.onClick.AddListener(() => SelectRelic(1));
            m_SecondRelicButton.onClick.AddListener(() => SelectRelic(2));
            m_ConfirmFirstRelic.onClick.AddListener(() => ConfirmRelic(1));
            m_ConfirmSecondRelic.onClick.AddListener(() => ConfirmRelic(2));
        }

        /// <summary>
        /// Plays the card's valid trigger. A consumable relic is used at once and the method
        /// returns without equipping it. Any other relic is equipped, LootRelic relic effects fire
        /// for the Treasure scene, and a unique relic is removed from RelicManager.instance under
        /// its rarity. Example: idRelic 2 sets the trigger valid2 and reads m_Relics[1].
        /// </summary>
        protected void ConfirmRelic(int idRelic)
        {
            m_RelicAnimator.SetTrigger("valid" + idRelic);

            if (m_Relics[idRelic - 1].GetComponent<ARelic>().IsConsommable)
            {
                PlayerRelicManager.Instance.ActiveConsommable(m_Relics[idRelic - 1].GetComponent<ARelic>());
                return;
            }

            PlayerRelicManager.Instance.Equip(m_Relics[idRelic - 1]);
            PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Treasure, Event.LootRelic);

            if (m_Relics[idRelic - 1].GetComponent<Relic>().IsUnique)
            {
                RelicManager.instance.RemoveRelic(m_Relics[idRelic - 1].Rarity, m_Relics[idRelic - 1]);
            }
        }

        /// <summary>
        /// The first click on a card highlights it, and a second click on the same card confirms
        /// it, so both the card button and its confirm button lead to ConfirmRelic.
        /// </summary>
        protected void SelectRelic(int idRelic)
        {
            if (m_IdSelected == idRelic)
            {
                ConfirmRelic(idRelic);
                return;
            }
            m_RelicAnimator.SetTrigger("choice" + idRelic);
            m_IdSelected = idRelic;
        }

        /// <summary>
        /// Clears all four card triggers so a trigger left from the previous offer doesn't fire on
        /// the new cards, and sets the selection back to 0.
        /// </summary>
        protected void ResetAnimator()
        {
            m_RelicAnimator.ResetTrigger("choice1");
            m_RelicAnimator.ResetTrigger("choice2");
            m_RelicAnimator.ResetTrigger("valid1");
            m_RelicAnimator.ResetTrigger("valid2");
            m_IdSelected = 0;
        }

        /// <summary>
        /// Adds the chest gold to the player's coins and fires GoldReceive relic effects before the
        /// gold animator moves on.
        /// </summary>
        protected void ConfirmGoldAction()
        {
            PlayerData.Instance.Coin += m_Golds;
            PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Treasure, Event.GoldReceive);
            m_GoldAnimator.SetTrigger("next");
        }

        public void SetHasRelic(bool hasRelic)
        {
            m_HasRelic = hasRelic;
        }
        
        /// <summary>
        /// Runs after the gold step. If a relic is pending, it shows two relic cards and clears
        /// m_HasRelic, so the next call goes to LeaveIsland; otherwise it opens the leave choice.
        /// </summary>
        public void ShowNextPanel()
        {
            if (m_HasRelic)
            {
                Game.Rarity rarity;
                // Range(0, 100) returns 0 to 99, so values 0 to 39 give Rare, a 40 percent chance.
                // A boss island or boss chest overrides this with Boss.
                int value = UnityEngine.Random.Range(0, 100);
                if (value < 40)
                {
                    rarity = Game.Rarity.Rare;
                }
                else
                {
                    rarity = Game.Rarity.Common;
                }

                if (m_IsBoss || m_BossChest)
                {
                    rarity = Game.Rarity.Boss;
                }
                ShowRelics(rarity);
                m_HasRelic = false;
            }
            else
            {
                LeaveIsland();
            }
        }

        public void LeaveIsland()
        {
            ShowChoicePanel();
        }

        private IEnumerator ReconstructIsland()
        {
            yield return new WaitForSeconds(2);
            Destroy(GameObject.FindWithTag("Chest"));
            m_RelicAnimator.Rebind();
            m_CanvasRelics.SetActive(false);
            m_CanvasGold.SetActive(false);
        }

        private IEnumerator LeaveIslandDelay()
        {
            PlayerPrefs.SetString("Relics", PlayerRelicManager.Instance.ToString());
            
            
            FeedBackManager.Instance.FadeScreen(true, 0);
            yield return new WaitForSeconds(1.5f);
            
            Destroy(GameObject.FindWithTag("Chest"));
            m_RelicAnimator.Rebind();
            m_CanvasRelics.SetActive(false);
            m_CanvasGold.SetActive(false);
            FeedBackManager.Instance.FadeScreen(false, 0);

        }

        public void LeaveIslandGoToShop()
        {
            StartCoroutine(MoveToShop());
        }

        /// <summary>
        /// On a boss island, the map is unhidden and the boss flag cleared first. The order
        /// matters: progress is saved and the buttons are disabled before the fade, the chest,
        /// event and canvases are removed only after the 1.5 second wait while the screen is dark,
        /// and the chest values are reset before the level counter rises.
        /// </summary>
        private IEnumerator MoveToShop()
        {
            if (m_IsBoss)
            {
                CarteManager.instance.UnHideMapFn();
                m_IsBoss = false;
            }
            SaveManager.Instance.SaveData();
            StatManager.instance.Save(Application.persistentDataPath + "/stats.dat");
            MissionManager.instance.ActiveMissionGen(Event.Enter, Game.Scene.Shop);
            Interface.InterfaceManager.Instance.UpdatePAUI();
            Interface.InterfaceManager.Instance.UpdateUILevelFight();
            // Disabling the choice buttons stops a second click from starting another transition
            // during the wait.
            ActiveButton(false);
            m_AnimatorChoice.SetTrigger("shop");
            PlayerPrefs.SetString("Relics", PlayerRelicManager.Instance.ToString());
            
            AudioManager.instance.ChangeValueMixer("fight", -80, 1.5f);
            FeedBackManager.Instance.FadeScreen(true, 0);
            yield return new WaitForSeconds(1.5f);

            EventManager.Instance.DestroyEvent();
            m_ChoicePanel.SetActive(false);

            AudioManager.instance.ChangeValueMixer("map", -5.0f, 1.5f);
            
            // The chest may already be gone, so it is destroyed only when the tag lookup finds
            // one.
            if (GameObject.FindWithTag("Chest") != null)
            {
                
                Destroy(GameObject.FindWithTag("Chest"));
            }

            m_RelicAnimator.Rebind();
            m_CanvasRelics.SetActive(false);
            m_CanvasGold.SetActive(false);
            GameManager.Instance.ActiveShop();
            FeedBackManager.Instance.FadeScreen(false, 0);
            ResetValueChest();
            GameManager.Instance.CurrentLevel++;
        }

        /// <summary>
        /// Sets interactable on every leave-panel button. ShowChoicePanel enables them, and both
        /// leaving coroutines disable them.
        /// </summary>
        public void ActiveButton(bool interactable)
        {
            for (int i = 0; i < m_ButtonPannel.Length; i++)
            {
                m_ButtonPannel[i].interactable = interactable;
            }
        }

        public void GoNextIsland()
        {
            StartCoroutine(GoToNextIsland());
        }

        /// <summary>
        /// Uses the same teardown as MoveToShop. It also raises Luck by one, up to
        /// PlayerData.MaxLuck, and advances through GameManager.NextLevel, writing the save last,
        /// after the new level is set.
        /// </summary>
        private IEnumerator GoToNextIsland()
        {
            if (m_IsBoss)
            {
                CarteManager.instance.UnHideMapFn();
                m_IsBoss = false;
            }

            // Example: Luck 4 with MaxLuck 9 becomes 5; at 9 it stays 9.
            if (GameManager.Instance.Luck < PlayerData.Instance.MaxLuck)
            {
                GameManager.Instance.Luck++;
            }

            StatManager.instance.Save(Application.persistentDataPath + "/stats.dat");
            MissionManager.instance.SaveMissionUp();
            Interface.InterfaceManager.Instance.UpdatePAUI();
            Interface.InterfaceManager.Instance.UpdateUILevelFight();
            ActiveButton(false);
            FightManager.Instance.PlayPlayerAnim("newweapon");
            m_AnimatorChoice.SetTrigger("next");
            PlayerPrefs.SetString("Relics", PlayerRelicManager.Instance.ToString());
            FeedBackManager.Instance.FadeScreen(true, 0);
            yield return new WaitForSeconds(1.5f);

            EventManager.Instance.DestroyEvent();
            m_ChoicePanel.SetActive(false);

            
            if (GameObject.FindWithTag("Chest") != null)
            {
                
                Destroy(GameObject.FindWithTag("Chest"));
            }

            m_RelicAnimator.Rebind();
            m_CanvasRelics.SetActive(false);
            m_CanvasGold.SetActive(false);
            ResetValueChest();
            GameManager.Instance.NextLevel();
            FeedBackManager.Instance.FadeScreen(false, 0);
            SaveManager.Instance.SaveData();

        }

        public void Loot(int islandLevel)
        {
           ShowGolds(islandLevel);
        }

        public void ShowChoicePanel()
        {
            m_ChoicePanel.SetActive(true);
            ActiveButton(true);
        }

        public bool Boss
        {
            get => m_IsBoss;
            set => m_IsBoss = value;
        }

        /// <summary>
        /// A boss island replaces the rolled gold with 200 to 499. The bonus is GoldMultiplieur
        /// percent of the gold, using integer division: 40 gold with multiplier 25 gives 1000 / 100
        /// = 10, so 50 is shown, while 13 gold with 15 gives 195 / 100 = 1. The bonus is added into
        /// m_Golds itself, so a second call adds it again.
        /// </summary>
        protected void ShowGolds(int islandLevel)
        {
            
            if (m_IsBoss)
            {
                SetGoldIcon(2);
                m_Golds = Random.Range(200, 500);
            }
            int goldBonnus = (PlayerData.Instance.GoldMultiplieur * m_Golds / 100);
            m_Golds += goldBonnus;
            m_GoldText.text = m_Golds.ToString();
            m_CanvasGold.SetActive(true);
        }

        public bool HasRelic()
        {
            return m_HasRelic;
        }

        public bool HasChest()
        {
            return m_HasChest;
        }
    
        /// <summary>
        /// Instantiates each offered relic under m_RelicParent, hands it to the card with the same
        /// index and gives it a 0-based Id, while the buttons use 1-based ids. m_Cards needs at
        /// least as many entries as GetRelics returns.
        /// </summary>
        protected void ShowRelics(Game.Rarity rarity)
        {
            m_Relics.Clear();
        
            List<ARelic> relics = GetRelics(2, rarity);
        
            m_CanvasRelics.SetActive(true);
            ResetAnimator();
        
            int index = 0;
        
            foreach (ARelic relicPrefab in relics)
            {
                var relic = Instantiate(relicPrefab, Vector3.zero, Quaternion.identity, m_RelicParent);
                
                
                m_Cards[index].GetComponent<RelicCard>().Relic = relic.GetComponent<GameItem>();
                relic.GetComponent<Relic>().Id = index;
                m_Cards[index].GetComponent<RelicCard>().Reset();
                m_Relics.Add(relic.GetComponent<Relic>());
                index++;
            }
        }

        /// <summary>
        /// Each slot rolls its own rarity: 40 percent Rare, otherwise Common. On a boss island or
        /// with a boss chest, the slot picked by randomBoss (0 or 1) gets Boss and the other slots
        /// get Rare; for example, randomBoss 1 gives Rare, then Boss. A draw repeats while its
        /// ItemId matches one already offered, so the slots hold different items.
        /// </summary>
        public List<ARelic> GetRelics(int number = 2, Game.Rarity rarity = Game.Rarity.Common)
        {
            List<ARelic> relics = new List<ARelic>();

            Game.Rarity relicRarity;
            int randomBoss = Random.Range(0, 2);

            for (int i = 0; i < number; i++)
            {
                Relic rndRelic;

                int value = UnityEngine.Random.Range(0, 100);
                if (value < 40)
                {
                    relicRarity = Game.Rarity.Rare;
                }
                else
                {
                    relicRarity = Game.Rarity.Common;
                }

                if (m_IsBoss || m_BossChest)
                {
                    Debug.Log(randomBoss);
                    if (i == randomBoss)
                    {
                        relicRarity = Game.Rarity.Boss;
                    }
                    else
                    {
                        relicRarity = Game.Rarity.Rare;
                    }
                }

                do
                {
                    rndRelic = m_RelicManager.GetRelic(relicRarity);
                } while (relics.Any(relic => relic.GetComponent<GameItem>().ItemId == rndRelic.GetComponent<GameItem>().ItemId));
                // Adds every ARelic component on the drawn relic, so one draw can add more than
                // one entry.
                relics.AddRange(rndRelic.GetComponents<ARelic>().ToList());

            }
            
            GetVisualEffectRelic(relics);

            return relics;
        }

        /// <summary>
        /// Hides all six glows, then lights one glow per slot, by rarity, for the first two relics;
        /// relics past index 1 get no glow. Example: Rare, then Boss lights indices 1 and 5.
        /// </summary>
        public void GetVisualEffectRelic(List<ARelic> relics)
        {
            for (int i = 0; i < m_VisualEffectRelic.Length; i++)
            {
                m_VisualEffectRelic[i].SetActive(false);
            }

            for (int i = 0; i < relics.Count; i++)
            {
                if (i == 0)
                {
                    if (relics[i].GetComponent<Relic>().Rarity == Game.Rarity.Common)
                    {
                        m_VisualEffectRelic[0].SetActive(true);
                    }

                    if (relics[i].GetComponent<Relic>().Rarity == Game.Rarity.Rare)
                    {
                        m_VisualEffectRelic[1].SetActive(true);
                    }

                    if (relics[i].GetComponent<Relic>().Rarity == Game.Rarity.Boss)
                    {
                        m_VisualEffectRelic[2].SetActive(true);
                    }
                }
                if (i == 1)
                {
                    if (relics[i].GetComponent<Relic>().Rarity == Game.Rarity.Common)
                    {
                        m_VisualEffectRelic[3].SetActive(true);
                    }

                    if (relics[i].GetComponent<Relic>().Rarity == Game.Rarity.Rare)
                    {
                        m_VisualEffectRelic[4].SetActive(true);
                    }

                    if (relics[i].GetComponent<Relic>().Rarity == Game.Rarity.Boss)
                    {
                        m_VisualEffectRelic[5].SetActive(true);
                    }
                }
            }
        }

        public void EndForteress()
        {
            m_Forteress = true;
        }

        public GameObject GetPrefabTreasur(int index)
        {
            return m_TreasurPrefab[index];
        }

        /// <summary>
        /// Rolls the chest for the coming island from GameManager.Luck, capped at 9. The chest
        /// chance is 30, 40, 60 and 80 percent for luck 0 to 3, and certain from 4 up because
        /// Range(0, 100) never returns 100. The relic chance is zero below 3, then 20, 30, 40, 60
        /// and 80 percent for luck 3 to 7, and certain at 8 and 9; luck 9 also adds a 20 percent
        /// boss chest.
        /// </summary>
        public void InitTreasur()
        {
            int luck = GameManager.Instance.Luck;
            if (luck > 9)
            {
                luck = 9;
            }
            int rndChest = Random.Range(0, 100);
            int rndReLic = Random.Range(0, 100);
            int rndBoss = Random.Range(0, 100);
            int rndExtra = Random.Range(0, 100);
            // The flags are only ever set to true here (cases 0 to 2 also set m_HasRelic to
            // false), so a failed roll keeps the earlier value, and ResetValueChest must have
            // cleared them first. A negative luck matches no case and leaves the flags unchanged.
            switch (luck)
            {
                case 0:   
                    if (rndChest < 30)
                    {
                        m_HasChest = true;
                    }

                    m_HasRelic = false;
                    break;
                case 1:
                    if (rndChest < 40)
                    {
                        m_HasChest = true;
                    }

                    m_HasRelic = false;
                    break;
                case 2:
                    if (rndChest < 60)
                    {
                        m_HasChest = true;
                    }

                    m_HasRelic = false;
                    break;
                case 3:
                    if (rndChest < 80)
                    {
                        m_HasChest = true;
                    }

                    if (rndReLic < 20)
                    {
                        m_HasRelic = true;
                    }

                    break;
                case 4:
                    if (rndChest < 100)
                    {
                        m_HasChest = true;
                    }

                    if (rndReLic < 30)
                    {
                        m_HasRelic = true;
                    }

                    break;
                case 5:
                    if (rndChest < 100)
                    {
                        m_HasChest = true;
                    }

                    if (rndReLic < 40)
                    {
                        m_HasRelic = true;
                    }
                    break;
                case 6:
                    if (rndChest < 100)
                    {
                        m_HasChest = true;
                    }

                    if (rndReLic < 60)
                    {
                        m_HasRelic = true;
                    }
                    break;
                case 7:
                    if (rndChest < 100)
                    {
                        m_HasChest = true;
                    }

                    if (rndReLic < 80)
                    {
                        m_HasRelic = true;
                    }
                    break;
                case 8:
                    if (rndChest < 100)
                    {
                        m_HasChest = true;
                    }

                    if (rndReLic < 100)
                    {
                        m_HasRelic = true;
                    }
                    break;
                case 9:
                    if (rndChest < 100)
                    {
                        m_HasChest = true;
                    }

                    if (rndReLic < 100)
                    {
                        m_HasRelic = true;
                    }

                    if (rndBoss < 20)
                    {
                        m_BossChest = true;
                    }

                    break;
            }

            // Gold follows the outcome: 30 to 49 with a relic, otherwise 5 to 14, and a boss chest
            // replaces either with 200 to 499. The icon index follows the same tiers.
            if (m_HasRelic)
            {
                m_Golds = Random.Range(30, 50);
                SetGoldIcon(1);
            }
            else
            {
                m_Golds = Random.Range(5, 15);
                SetGoldIcon(0);
            }

            if (m_BossChest)
            {
                m_Golds = Random.Range(200, 500);
                SetGoldIcon(2);
            }

            // ForceChest grants a chest whatever the rolls were, after the gold is already set.
            if (PlayerData.Instance.ForceChest)
            {
                m_HasChest = true;
            }
        }

        /// <summary>
        /// Called when leaving the island, so the next InitTreasur starts with no chest, no relic,
        /// no boss chest and no gold.
        /// </summary>
        public void ResetValueChest()
        {
            m_Golds = 0;
            m_HasRelic = false;
            m_HasChest = false;
            m_BossChest = false;
        }

        public bool BossRelic()
        {
            return m_BossChest;
        }

        /// <summary>
        /// Shows only the icon at index, so index must be below m_GoldsIcon.Length.
        /// </summary>
        private void SetGoldIcon(int index)
        {
            for (int i = 0; i < m_GoldsIcon.Length; i++)
            {
                m_GoldsIcon[i].SetActive(false);
            }
            m_GoldsIcon[index].SetActive(true);
        }
    }
}
