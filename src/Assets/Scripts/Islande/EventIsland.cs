/*
 * Runs one event island instance. On Start it switches to the fight camera. A chest island spawns
 * one to three chests and leaves once all are opened. Other islands greet with Leon, hide Wilson
 * when the companion is already active, and optionally spawn pirates with colliders off. Potion
 * buttons are enabled according to the potions held. UI choices such as RestoreLife, Pay,
 * TakeOfPotion, Refuse and RefuseFight swap dialogue objects by fixed index, change coins, potions
 * or life, and schedule LeaveIsland, which ends the event through EventManager. The dialogue array
 * must be long enough for the indexes each handler uses, up to 6.
 */
using Fight;
using UnityEngine;

public class EventIsland : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_Background;

    [SerializeField]
    private bool m_TaxeGold;

    [SerializeField]
    private int m_NumberOfGoldTaxed;

    [SerializeField]
    private GameObject m_UiInterrogation;

    [SerializeField]
    private GameObject m_Button;

    [SerializeField]
    private Transform m_ChestSpawn;

    [SerializeField]
    private int m_NumberOfPotionTaxed;

    [SerializeField]
    private bool m_Heal;

    [SerializeField]
    private bool m_FightForPass;

    [SerializeField]
    private GameObject[] m_Dialogue;

    [Header("ChestIsland")]
    [SerializeField]
    private bool m_IsChestIsland;

    [SerializeField]
    private GameObject[] m_Chest;

    private int m_NumberChest;

    [Header("Raquette Island")]
    [SerializeField]
    private bool m_RaquetIsland;
    [SerializeField]
    private GameObject[] m_PrefabPirate;
    protected GameObject[] m_Enemy;

    [SerializeField]
    private Animator m_AnimatorLeon;
    [SerializeField]
    private Animator m_AnimatorWilson;
    private int m_indexPotion;

    [SerializeField]
    private Animator m_BulleDialogue;

    [SerializeField] private int m_IndexEvent;


    [SerializeField]
    private UnityEngine.UI.Button[] m_leonButton;
    [SerializeField]
    private GameObject[] m_leonButtonGo;
    private void Start()
    {
        VideoCamera.CameraManager.Instance.ActiveFightCam();

        if (m_IsChestIsland)
        {
            StartChest();
        }
        else
        {
            if(PlayerData.Instance.GetCompanion().activeSelf)
            {
                if(m_AnimatorWilson != null)
                {
                    m_AnimatorWilson.gameObject.SetActive(false);
                }
            }
            
            if (m_AnimatorLeon != null)
            {
                m_AnimatorLeon.SetTrigger("hello");
            }

            if(m_RaquetIsland)
            {

                // Spawns 1 to 3 pirates, since the upper bound is exclusive. Pirates marked
                // DoubleCase go through CreateDoubleMob, and the rest through CreateSimpleMob.
                int rdNbEnemy = Random.Range(1, 4);

                for (int i = 0; i < rdNbEnemy; i++)
                {
                    int rd = Random.Range(0, m_PrefabPirate.Length);

                    if(m_PrefabPirate[rd].GetComponent<Ennemy.EnnemyClass>().DoubleCase)
                    {
                        FightManager.Instance.CreateDoubleMob(m_PrefabPirate[rd].GetComponent<Ennemy.EnnemyClass>());

                    }
                    else
                    FightManager.Instance.CreateSimpleMob(m_PrefabPirate[rd].GetComponent<Ennemy.EnnemyClass>());
                    
                }

                // Collects every object tagged Enemy in the scene and turns off its collider, so
                // none can be clicked until Pay fails or RefuseFight runs. m_Enemy is filled only
                // on a raquet island.
                m_Enemy = GameObject.FindGameObjectsWithTag("Enemy");

                for (int j = 0; j < m_Enemy.Length; j++)
                {
                    m_Enemy[j].GetComponent<Collider2D>().enabled = false;
                }
            }
        }

        if (m_IsChestIsland)
            return;

        if (m_leonButton == null)
            return;

        // The first loop makes buttons 0 to 2 interactable, one per potion held. The second loop
        // hides every slot above the potion count. For example, with 2 potions, buttons 0 and 1
        // work and slot 2 is hidden.
        for (int i = 0; i < PlayerData.Instance.Inventory.NbPotions; i++)
        {
            if (i <= 2)
            {
                m_leonButton[i].interactable = true;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (i + 1 > PlayerData.Instance.Inventory.NbPotions)
            {
                m_leonButtonGo[i].SetActive(false);
            }
        }
    }

    public void StartChest()
    {
        // Spawns 1 to 3 chests, each a random prefab, placed 13 units apart going left from the
        // spawn point. For example, three chests sit at x, x−13 and x−26. Each chest gets a
        // reference back to this island so opening it can count down.
        int chestRd = Random.Range(1, 4);

        m_NumberChest = chestRd;

        Vector3 spawnPosition = m_ChestSpawn.transform.position;

        for (int i = 0; i < chestRd; i++)
        {
            int rd = Random.Range(0, m_Chest.Length);

            GameObject chestInstantiate = Instantiate(m_Chest[rd], spawnPosition, this.transform.rotation, this.transform);
            chestInstantiate.GetComponent<TreasurIslandEvent>().EventIsland = this.GetComponent<EventIsland>();
            spawnPosition.x -= 13;
        }
    }

    /// <summary>
    /// Called once per opened chest. After the last one, the counter reaches 0 and the island
    /// leaves two seconds later.
    /// </summary>
    public void CheckIfChestIsDone()
    {
        m_NumberChest--;

        if (m_NumberChest > 0)
            return;

        Invoke(nameof(LeaveIsland), 2);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns null when no backgrounds are set. Otherwise each call draws a new random pick.
    /// </summary>
    public GameObject GetBackground()
    {
        if (m_Background.Length == 0)
            return null;

        int rd = Random.Range(0, m_Background.Length);

        return m_Background[rd];
    }
    
    /// <summary>
    /// Needs a Collider2D on this object. The click opens the first dialogue and action buttons,
    /// then disables the collider so it fires only once.
    /// </summary>
    private void OnMouseDown()
    {
        m_Dialogue[0].SetActive(true);
        m_UiInterrogation.SetActive(false);
        m_Button.SetActive(true);
        GetComponent<Collider2D>().enabled = false;
    }

    public void LeaveIsland()
    {
        EventManager.Instance.EndEvent();
    }

    public void PlayAnimDIal()
    {
        m_BulleDialogue.SetTrigger("next");
    }

    /// <summary>
    /// Charges m_NumberOfGoldTaxed only when the player can pay in full. For example, 50 coins with
    /// a tax of 30 heals to max life and leaves 20 coins. 20 coins with the same tax shows dialogue
    /// 2 and changes nothing. Both paths leave after 2 s.
    /// </summary>
    public void RestoreLife()
    {
        if (PlayerData.Instance.Coin - m_NumberOfGoldTaxed >= 0)
        {
            PlayerData.Instance.Life = PlayerData.Instance.MaxLife;
            for (int i = 0; i < m_Dialogue.Length; i++)
            {
                m_Dialogue[i].SetActive(false);
            }

            m_Dialogue[1].SetActive(true);
            PlayerData.Instance.Coin -= m_NumberOfGoldTaxed;
            FeedBackManager.Instance.PlayGoldBar();

            Invoke(nameof(LeaveIsland), 2);
        }
        else
        {
            for (int i = 0; i < m_Dialogue.Length; i++)
            {
                m_Dialogue[i].SetActive(false);
            }
            m_Dialogue[2].SetActive(true);

            Invoke(nameof(LeaveIsland), 2);
        }

        m_Button.SetActive(false);
    }

    /// <summary>
    /// If the player can pay, it shows dialogue 0, takes the tax and leaves after 2 s. If not, it
    /// shows dialogue 1 and re-enables the pirates' colliders to start the fight, which relies on
    /// m_Enemy set by a raquet island.
    /// </summary>
    public void Pay()
    {
        if (PlayerData.Instance.Coin - m_NumberOfGoldTaxed >= 0)
        {
            for (int i = 0; i < m_Dialogue.Length; i++)
            {
                m_Dialogue[i].SetActive(false);
            }
            m_Dialogue[0].SetActive(true);
            FeedBackManager.Instance.PlayGoldBar();

            PlayerData.Instance.Coin -= m_NumberOfGoldTaxed;

            Invoke(nameof(LeaveIsland), 2);
        }
        else
        {
            for (int i = 0; i < m_Dialogue.Length; i++)
            {
                m_Dialogue[i].SetActive(false);
            }
            m_Dialogue[1].SetActive(true);
            //Fight

            for (int i = 0; i < m_Enemy.Length; i++)
            {
                m_Enemy[i].GetComponent<Collider2D>().enabled = true;
            }

        }

        // Runs in both branches, so dialogue 1 is destroyed two seconds after any Pay call.
        Destroy(m_Dialogue[1],2f);

        m_Button.SetActive(false);
    }

    public void EnableGameObject(GameObject go)
    {
        go.SetActive(true);
    }

    public void DisableGameObject(GameObject go)
    {
        go.SetActive(false);
    }

    public void LeaveIsland(float delay)
    {
        Invoke(nameof(LeaveIsland), delay);
    }

    /// <summary>
    /// Adds amount as given, with no range check, so a negative value removes coins.
    /// </summary>
    public void GiveGold(int amount)
    {
        PlayerData.Instance.Coin += amount;
    }
    
    public void ChangeIndexPotion(int n)
    {
        m_indexPotion = n;
    }

    /// <summary>
    /// ChangeIndexPotion must run first, because m_indexPotion picks the reply: 0 shows dialogue 3,
    /// 1 shows dialogue 4 and grants 100 coins, 2 shows dialogue 5, and any other value shows none.
    /// Potions are then taken from both the player and the shared parrot counter on EventManager.
    /// If the player holds too few potions, it falls back to Refuse.
    /// </summary>
    public void TakeOfPotion(int numberPotion)
    {
        if (PlayerData.Instance.Inventory.NbPotions - numberPotion >= 0)
        {
            for (int i = 0; i < m_Dialogue.Length; i++)
            {
                m_Dialogue[i].SetActive(false);
            }

            switch (m_indexPotion)
            {
                case 0:
                    m_Dialogue[3].SetActive(true);
                    m_BulleDialogue.SetTrigger("next");
                    break;
                case 1:
                    m_Dialogue[4].SetActive(true);
                    FeedBackManager.Instance.PlayGoldBar();
                    PlayerData.Instance.Coin += 100;
                    m_BulleDialogue.SetTrigger("next");
                    break;
                case 2:
                    print("set dialogue5");
                    m_Dialogue[5].SetActive(true);
                    m_BulleDialogue.SetTrigger("next");
                    break;
                default:
                    break;
            }
            m_AnimatorLeon.SetTrigger("happy");
            EventManager.Instance.NbPotionForParrot -= numberPotion;

            PlayerData.Instance.Inventory.NbPotions -= numberPotion;

            // Once the shared counter reaches zero, the parrot unlock is saved to PlayerPrefs, the
            // companion is shown, Wilson is hidden and a Parrot mission event is reported. For
            // example, with a counter of 3, giving 2 then 1 unlocks it.
            if (EventManager.Instance.NbPotionForParrot <= 0)
            {
                PlayerPrefs.SetInt("Parrot", 1);

                PlayerData.Instance.GetCompanion().SetActive(true);
                m_AnimatorWilson.gameObject.SetActive(false);

                MissionManager.instance.ActiveMissionGen(Game.GameEvent.Parrot, Game.Scene.Leon);
            }

            LeaveIsland(2);
        }
        else
        {
            Refuse();
        }
    }

    /// <summary>
    /// Clears the buttons and dialogues, shows dialogue 6, plays Leon's sad and Wilson's rigole
    /// triggers, reports a Refuse mission event and leaves after 2 s.
    /// </summary>
    public void Refuse()
    {
        if (m_Button != null)
        {
            m_Button.SetActive(false);
        }
        for (int i = 0; i < m_Dialogue.Length; i++)
        {
            m_Dialogue[i].SetActive(false);
        }

        m_BulleDialogue.SetTrigger("next");

        MissionManager.instance.ActiveMissionGen(Game.GameEvent.Refuse, Game.Scene.Leon);
        m_Dialogue[6].SetActive(true);
        m_AnimatorLeon.SetTrigger("sad");
        m_AnimatorWilson.SetTrigger("rigole");
        Invoke(nameof(LeaveIsland), 2);
    }

    /// <summary>
    /// Makes the pirates clickable again for the fight. Dialogue 2 is shown and then destroyed
    /// after 2 s. Like Pay's fight path, this relies on m_Enemy.
    /// </summary>
    public void RefuseFight()
    {
        for (int i = 0; i < m_Enemy.Length; i++)
        {
            m_Enemy[i].GetComponent<Collider2D>().enabled = true;
        }
        for (int i = 0; i < m_Dialogue.Length; i++)
        {
            m_Dialogue[i].SetActive(false);
        }
        m_Button.SetActive(false);
        m_Dialogue[2].SetActive(true);
        Destroy(m_Dialogue[2], 2f);
    }

    public int IndexEvent
    {
        get
        {
            return m_IndexEvent;
        }
    }
}
