using System.Collections;
using System.Collections.Generic;
using ActionPoint;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Interface
{
    public class InterfaceManager : MonoBehaviour
    {
        [SerializeField] protected Animator m_NextStep; // island step indicator, triggered "nextStep" by FightManager
        [SerializeField] protected GameObject[] m_Steps; // step marks of the island: the current table and the next ones
        [SerializeField] protected Text m_GoldText;
        [SerializeField] protected Text m_LifeText;
        [SerializeField] protected Image m_LifeBar;
        [SerializeField] protected Text m_PotionText;
        [SerializeField] protected Text m_LevelText;
        [SerializeField] protected Text m_LuckText;
        [SerializeField] protected GameObject[] m_GemSlots; // gem frames, shown up to the max PA
        [SerializeField] protected GameObject[] m_Gems; // lit gems, one per slot
        [SerializeField] protected GameObject[] m_Panels; // HUD panel of each MapPhases value
        [SerializeField] protected GameObject m_GameOverPanel;
        [SerializeField] protected GameObject m_Error; // priority error feedback
        [SerializeField] protected GameObject m_FightCards; // holder of the fight cards (buff buttons)
        [SerializeField] protected GameObject[] m_Cartes; // fight cards won at bosses, hidden at start
        [SerializeField] protected GameObject m_WinPanel; // boss win panel
        [SerializeField] protected GameObject m_QuestComplete; // quest complete notice
        [SerializeField] protected Text m_QuestText;
        [SerializeField] protected float m_NoticeDuration = 2f;
        protected int m_LitGems;
        protected Dictionary<GameObject, int> m_Shown = new Dictionary<GameObject, int>(); // times each notice was shown

        public static InterfaceManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        public Animator NextStep
        {
            get { return m_NextStep; }
        }

        public void UpdateInterface()
        {
            PlayerData player = PlayerData.Instance;
            m_GoldText.text = player.Coin.ToString();
            m_LifeText.text = player.Life + " / " + player.MaxLife;
            // PercentLife runs 0 to 100 and fillAmount runs 0 to 1, so 75 gives 0.75.
            m_LifeBar.fillAmount = player.PercentLife / 100f;
            m_PotionText.text = player.Inventory.NbPotions.ToString();
        }

        public void UpdateUILevelFight()
        {
            // CurrentLevel is zero-based, so level 0 shows as 1.
            m_LevelText.text = WordingManager.Instance.GetWord(WordingId.LevelText) + " " + (GameManager.Instance.CurrentLevel + 1);
            m_LuckText.text = WordingManager.Instance.GetWord(WordingId.LuckText) + " " + GameManager.Instance.Luck;
        }

        public void DecreasePaUi(int n)
        {
            // The count never goes below zero, however large n is.
            m_LitGems = Mathf.Max(m_LitGems - n, 0);
            ShowGems();
        }

        public void IncreasePaUi()
        {
            // Adds one gem per call, capped at PAManager's MaxPa.
            m_LitGems = Mathf.Min(m_LitGems + 1, PAManager.Instance.MaxPa);
            ShowGems();
        }

        public void IncreasePAView(int max)
        {
            for (int i = 0; i < m_GemSlots.Length; i++)
            {
                // Slots at index max and above are hidden. If max exceeds the slot count, every
                // slot is shown.
                m_GemSlots[i].SetActive(i < max);
            }
        }

        public void UpdatePAUI()
        {
            IncreasePAView(PAManager.Instance.MaxPa);
            // Takes the real action point count, replacing any count built up by the increase and
            // decrease calls.
            m_LitGems = PAManager.Instance.GetActionPoint;
            ShowGems();
        }

        protected void ShowGems()
        {
            for (int i = 0; i < m_Gems.Length; i++)
            {
                // If m_LitGems exceeds the array length, only the available gems light up.
                m_Gems[i].SetActive(i < m_LitGems);
            }
        }

        public void ChangeInterface(int phase)
        {
            for (int i = 0; i < m_Panels.Length; i++)
            {
                // Only the panel at index phase is active. Any out-of-range value, such as -1,
                // hides them all.
                m_Panels[i].SetActive(i == phase);
            }
        }

        public void CleanInterface()
        {
            ChangeInterface(-1);
        }

        public void EnableGameOverPanel(bool show = true)
        {
            m_GameOverPanel.SetActive(show);
        }

        public void ActiveError()
        {
            StartCoroutine(ShowNotice(m_Error));
        }

        public void EnableFightCard(bool show)
        {
            m_FightCards.SetActive(show);
        }

        public void ActiveCarte(int i)
        {
            // i must be a valid index into m_Cartes.
            m_Cartes[i].SetActive(true);
        }

        public void InitNextStep(int n)
        {
            // Rebind resets the animator before the marks are set. Marks 0 to n inclusive are
            // shown, so n = 2 shows three.
            m_NextStep.Rebind();
            for (int i = 0; i < m_Steps.Length; i++)
            {
                m_Steps[i].SetActive(i <= n);
            }
        }

        public void OpenWinPanel()
        {
            m_WinPanel.SetActive(true);
        }

        public void WinMission(WordingId name)
        {
            // The quest name goes on a second line under the complete message.
            m_QuestText.text = WordingManager.Instance.GetWord(WordingId.QuestComplete) + "\n" + WordingManager.Instance.GetWord(name);
            StartCoroutine(ShowNotice(m_QuestComplete));
        }

        // Shows a notice, hides it after m_NoticeDuration unless it was shown again since
        protected IEnumerator ShowNotice(GameObject notice)
        {
            // A notice not yet in the dictionary starts at 0. Each call stores its own count, so
            // only the latest call hides it. For example, with a duration of 2, calls at 0 s and
            // 1.5 s keep it shown until 3.5 s.
            m_Shown.TryGetValue(notice, out int shown);
            m_Shown[notice] = ++shown;
            notice.SetActive(true);
            yield return new WaitForSeconds(m_NoticeDuration);
            if (m_Shown[notice] == shown)
                notice.SetActive(false);
        }
    }
}
