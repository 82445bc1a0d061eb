/*
 * Runs one play session as a scene singleton. On start it either begins a new run or restores a
 * saved one from PlayerPrefs and the save manager. It then draws each level's encounter from
 * weighted tables and passes it to the fight, event, camera, audio and interface managers. The
 * "Continu" PlayerPrefs key is the shared run flag: 0 means a new run, and GameOver writes 0 back.
 * Each level's data is a GenericLootDropTable whose entries carry cumulative weight ranges, which
 * TotalWeight rebuilds before every LootProbability draw. Weapon pools by rarity are also kept
 * here for other code to draw from and edit.
 */
using System.Collections;
using System.Collections.Generic;
using ActionPoint;
using Fight;
using Game;
using Interface;
using Player;
using UnityEngine;
using VideoCamera;

[System.Serializable]
/// <summary>
/// Gere le déroulement du jeu et les différentes scenes du jeu
/// </summary>
public class GameManager : MonoBehaviour
{

    #region Fields

    [Header("Managers")]
    [SerializeField]
    protected FightManager m_FightManager;
    [SerializeField]
    protected Item.ShopManager m_ShopManager;
    [SerializeField]
    protected RelicManager m_RelicManager;
    [SerializeField]
    protected WordingManager m_WordingManager;
    [SerializeField]
    protected Interfaces.RelicListManager m_RelicListManager;
    [SerializeField]
    protected Popup m_Popup;
    [SerializeField]
    protected int m_MaxLevel = 0;
    [SerializeField]
    protected Language m_Language;
    [SerializeField]
    protected int m_CurrentLevel;
    [Header("List des différents niveaux")]
    [SerializeField]
    protected List<GenericLootDropTableGameObject> m_Levels;

    protected int m_RandomShop;
    protected int m_RandomFortress;

    private int m_CurrentIndexDropTable = 0;
    private int m_PreviousIndexDropTable;

    protected bool m_InstantiateOnce = false;

    protected int m_ChanceToHaveChest = 50;

    protected int m_ChanceToHaveRelic = 10;

    protected int m_RarityRelic;

    protected int m_luck;

    protected int m_initValue;
    #endregion

    #region UnityAPI
    /// <summary>
    /// Assigned in Awake with no check for an existing instance, so the most recently awakened
    /// GameManager is the one other code reaches.
    /// </summary>
    public static GameManager Instance = null;

    private bool m_OnceEvent = false;

    [SerializeField]
    protected List<Item.GameItem> m_WeaponCommon;
    [SerializeField]
    protected List<Item.GameItem> m_WeaponRare;
    [SerializeField]
    protected List<Item.GameItem> m_WeaponEpic;
    [SerializeField]
    protected Item.GameItem m_CurrentWeapon;

    [SerializeField]
    protected List<Item.GameItem> m_PlayerItem;

    [SerializeField]
    protected List<Item.GameItem> m_GameItem;
    private void Awake()
    {
        Instance = this;
        // A missing key is created as 0. A stored 0 also plays the map animation "0", which Start
        // triggers again for new runs.
        if (!PlayerPrefs.HasKey("Continu"))
        {
            PlayerPrefs.SetInt("Continu", 0);
        }
        else if (PlayerPrefs.GetInt("Continu") == 0)
        {
            PlayerPrefs.SetInt("Continu", 0);
            CarteManager.instance.SetTriggerAnim("0");
        }

        // Created as 0 on first launch so the check in EnableTutorial has a value. UITuto.CLose
        // later sets it to 1.
        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            PlayerPrefs.SetInt("Tutorial", 0);
        }
    }
    [SerializeField]
    private GameObject m_TutoObject;
    protected void Start()
    {

        // New run: draws the first encounter at the current level without incrementing it, then
        // shows stored relics for replay. If a "Reward" key was left behind, the mission reward
        // relics are equipped once. The key is then deleted and the list cleared, so the reward is
        // not granted again.
        if (PlayerPrefs.GetInt("Continu") == 0)
        {
            StartLevel();
            ReplayRelics();
            CarteManager.instance.SetTriggerAnim("0");
            if (PlayerPrefs.HasKey("Reward"))
            {
                MissionManager.instance.EquipRelic();
                PlayerPrefs.DeleteKey("Reward");
                MissionManager.instance.RelicReward().Clear();
            }

        }
        else
        {
            // Continued run: relics and saved data load before NextLevel, which advances
            // m_CurrentLevel by one from whatever value loading left.
            LoadRelic();
            SaveManager.Instance.LoadData();

            NextLevel();
        }

        // Tested again after the branch, so only new runs activate mission generation for entering
        // a fight.
        if (PlayerPrefs.GetInt("Continu") == 0)
        {
            MissionManager.instance.ActiveMissionGen(GameEvent.Enter, Scene.Fight);
        }

        // Uses -80 for the map group, the same value MainMenu uses for its muted state.
        AudioManager.instance.ChangeValueMixer("map", -80f, 5.5f);
    }

    protected void ReplayRelics()
    {
        // Both replay and load are skipped when the key is missing or holds an empty string.
        if (PlayerPrefs.HasKey("Relics") && PlayerPrefs.GetString("Relics").Length > 0)
        {
            m_RelicManager.ShowReplayRelics();
        }
    }


    protected void LoadRelic()
    {
        if (PlayerPrefs.HasKey("Relics") && PlayerPrefs.GetString("Relics").Length > 0)
        {
           m_RelicManager.LoadRelic();
        }
    }

    protected void ShowStartMessages()
    {
        m_WordingManager.GetDialogue(DialogueType.Shop,DialogueId.Start);
    }

    public void ResetVariableEvent()
    {
        m_OnceEvent = false;
    }

    private void OnValidate()
    {
        // Runs in the editor whenever serialized values change. It rebuilds ranges and percentages
        // for all three lists of every level.
        for (int i = 0; i < m_Levels.Count; i++)
        {
            m_Levels[i].ValidateTable(m_Levels[i].m_EnnemyGroup);
            m_Levels[i].ValidateTable(m_Levels[i].m_IslandList);
            m_Levels[i].ValidateTable(m_Levels[i].m_Chest);

        }


    }

    public Item.GameItem GetWeapon(int index)
    {
        // Index 0 selects common, 1 rare and 2 epic; any other value falls back to common. With
        // int bounds, Random.Range excludes the upper bound, so the pick is a uniform, unweighted
        // index into the chosen list.
        switch (index)
        {
            case 0:
                int common = UnityEngine.Random.Range(0, m_WeaponCommon.Count);
                return m_WeaponCommon[common];
            case 1:
                int rare = UnityEngine.Random.Range(0, m_WeaponRare.Count);
                return m_WeaponRare[rare];
            case 2:
                int epic = UnityEngine.Random.Range(0, m_WeaponEpic.Count);
                return m_WeaponEpic[epic];
            default:
                int tmpReturn = UnityEngine.Random.Range(0, m_WeaponCommon.Count);
                return m_WeaponCommon[tmpReturn];
        }

    }

    public void AddRemoveWeapon(int index, bool remove, Item.GameItem weapon)
    {
        // Uses the same rarity mapping as GetWeapon. Removing deletes every entry that shares the
        // weapon's ItemId, while adding appends without checking for duplicates.
        switch (index)
        {
            case 0:
                if (remove)
                {
                    for (int i = 0; i < m_WeaponCommon.Count; i++)
                    {
                        if (weapon.ItemId == m_WeaponCommon[i].ItemId)
                        {
                            m_WeaponCommon.Remove(m_WeaponCommon[i]);
                            // Steps back because Remove shifts later entries down one place;
                            // without this, the entry right after a removed one would be skipped.
                            i--;
                        }
                    }
                }
                else
                {
                    m_WeaponCommon.Add(weapon);
                }
                break;
            case 1:
                if (remove)
                {
                    for (int i = 0; i < m_WeaponRare.Count; i++)
                    {
                        if (weapon.ItemId == m_WeaponRare[i].ItemId)
                        {
                            m_WeaponRare.Remove(m_WeaponRare[i]);
                            i--;
                        }
                    }
                }
                else
                {
                    m_WeaponRare.Add(weapon);
                }
                break;
            case 2:
                if (remove)
                {
                    for (int i = 0; i < m_WeaponEpic.Count; i++)
                    {
                        if(weapon.ItemId == m_WeaponEpic[i].ItemId)
                        {
                            m_WeaponEpic.Remove(m_WeaponEpic[i]);
                            i--;
                        }
                    }
                }
                else
                {
                    m_WeaponEpic.Add(weapon);
                }
                break;
            default:
                if (remove)
                {
                    for (int i = 0; i < m_WeaponCommon.Count; i++)
                    {
                        if (weapon.ItemId == m_WeaponCommon[i].ItemId)
                        {
                            m_WeaponCommon.Remove(m_WeaponCommon[i]);
                            i--;
                        }
                    }

                }
                else
                {
                    m_WeaponCommon.Add(weapon);
                }
                break;
        }
    }

    public Item.GameItem CurrentWeapon { get => m_CurrentWeapon; set => m_CurrentWeapon = value; }
    #endregion

    #region Method
    /// <summary>
    /// Fades out, mutes the map group, waits, fades back in, then starts the fight. InitNextStep
    /// receives nbTable-1, so StartLevel's nbTable of 1 gives step 0. This matches the
    /// InitNextStep(0) and FightLevel(1, false, 0) calls in NextLevel.
    /// </summary>
    protected IEnumerator InterractIsland(int nbTable, bool isFortress, int backgroundId, float delay)
    {
        FeedBackManager.Instance.FadeScreen();
        AudioManager.instance.ChangeValueMixer("map", -80f, 5.5f);
        // WaitForSeconds counts scaled time, so a changed Time.timeScale stretches or shortens
        // this delay.
        yield return new WaitForSeconds(delay);
        FeedBackManager.Instance.FadeScreen(false);
        InterfaceManager.Instance.InitNextStep(nbTable-1);
        m_FightManager.FightLevel(nbTable, isFortress, backgroundId);
        AudioManager.instance.ChangeValueMixer("fight", -5f, 1.5f);
        CameraManager.Instance.ActiveFightCam();
        InterfaceManager.Instance.ChangeInterface((int)MapPhases.STATE_FIGHT);
    }
    #endregion

    public void EnableTutorial()
    {
        // The tutorial appears only while the "Tutorial" pref is 0, and the fight button stays
        // disabled until UITuto.CLose re-enables it.
        if(PlayerPrefs.GetInt("Tutorial") == 0)
        {
            m_TutoObject.SetActive(true);
            FightManager.Instance.EnableButton(false);
        }
    }

    /// <summary>
    /// Ends the current fight, advances the level, and draws an encounter from the new level's
    /// enemy table. An event island starts its event and returns early, so defense is not reset.
    /// Any other draw first strips event islands from the table, then opens the fight at once with
    /// no fade.
    /// </summary>
    public void NextLevel()
    {
        m_FightManager.EndFight();
        ++m_CurrentLevel;
        InterfaceManager.Instance.UpdateUILevelFight();
        GameObject go = RandomEnnemy();

        // The presence of an EventIsland component is what separates an event encounter from a
        // fight.
        if (go.GetComponent<EventIsland>() != null)
        {
            InterfaceManager.Instance.ChangeInterface((int)MapPhases.STATE_FIGHT);
            CameraManager.Instance.ActiveFightCam();
            PAManager.Instance.ResetPa();
            InterfaceManager.Instance.UpdatePAUI();
            EventManager.Instance.StartEventIsland(go.GetComponent<EventIsland>().IndexEvent);
            return;
        }
        else
        {
            RemoveEvent();
            InterfaceManager.Instance.InitNextStep(0);
            m_FightManager.FightLevel(1, false, 0);
            CameraManager.Instance.ActiveFightCam();
            InterfaceManager.Instance.ChangeInterface((int)MapPhases.STATE_FIGHT);
        }
        PAManager.Instance.ResetPa();
        PAManager.Instance.ResetDefense();
        InterfaceManager.Instance.UpdatePAUI();

    }

    public void StartLevel()
    {
        // Works like NextLevel for the first encounter: luck resets to PlayerData.MinLuck and
        // m_CurrentLevel is kept as it is.
        m_luck = PlayerData.Instance.MinLuck;
        GameObject go = RandomEnnemy();

        if (go.GetComponent<EventIsland>() != null)
        {
            InterfaceManager.Instance.UpdateUILevelFight();
            InterfaceManager.Instance.ChangeInterface((int)MapPhases.STATE_FIGHT);
            CameraManager.Instance.ActiveFightCam();
            PAManager.Instance.ResetPa();
            InterfaceManager.Instance.UpdatePAUI();
            EventManager.Instance.StartEventIsland(go.GetComponent<EventIsland>().IndexEvent);
            return;
        }
        else
        {
            RemoveEvent();
            InterfaceManager.Instance.UpdateUILevelFight();
            // StartCoroutine runs only up to the first yield, so the PA and defense resets below
            // happen before FightLevel is called 1.5 seconds later.
            StartCoroutine(InterractIsland(1, false, 0, 1.5f));
        }
        PAManager.Instance.ResetPa();
        PAManager.Instance.ResetDefense();
        InterfaceManager.Instance.UpdatePAUI();
    }

    public void ActiveMap()
    {
    }

    public void ActiveShop()
    {
        // The running fight is ended before the shop camera, shop and interface are switched on.
        m_FightManager.EndFight();

        InterfaceShop.Instance.ActiveDialogueLuck();
        CameraManager.Instance.ActiveShopCam();
        m_ShopManager.ActiveShop();
        InterfaceManager.Instance.ChangeInterface((int)MapPhases.STATE_SHOP);
        InterfaceShop.Instance.ShowDialogue();
    }

    private void ActiveFortress()
    {
    }

    /// <summary>
    /// Retourne un ennemi aléatoire de la liste d'ennemis du niveau
    /// </summary>
    /// <returns></returns>
    public GameObject RandomEnnemy()
    {
        // Weighted draw from the current level's enemy table; it returns the entry's GameObject,
        // not the entry itself.
        return m_Levels[CurrentLevel].LootProbability(m_Levels[CurrentLevel].m_EnnemyGroup).item;
    }

    public void RemoveEvent()
    {
        // GetEnnemyGroup returns the table's own list, so removals last for the rest of the
        // session. Later draws at this level can then never return an event island.
        for (int i = 0; i < m_Levels[CurrentLevel].GetEnnemyGroup().Count;i++)
        {
            if (m_Levels[CurrentLevel].GetEnnemyGroup()[i].item.GetComponent<EventIsland>())
            {
                
                m_Levels[CurrentLevel].GetEnnemyGroup().Remove(m_Levels[CurrentLevel].GetEnnemyGroup()[i]);
                i--;
            }
        }
    }
    /// <summary>
    /// Retourne un background aléatoire de la liste de background du niveau
    /// </summary>
    /// <returns></returns>
    public GameObject RandomBackground()
    {
        // Same weighted draw as RandomEnnemy, but from the level's island list.
        return m_Levels[CurrentLevel].LootProbability(m_Levels[CurrentLevel].m_IslandList).item;
    }

    public void GameOver()
    {
        InterfaceManager.Instance.CleanInterface();
        // Keeps 20% of the coins, using integer division: 250 coins gives 250*20/100 = 50, and 4
        // coins gives 0.
        PlayerData.Instance.Coin =PlayerData.Instance.Coin * 20 / 100;
        PlayerData.Instance.Inventory.NbPotions = 0;
        PlayerData.Instance.Life = PlayerData.Instance.MaxLife;
        CameraManager.Instance.ActiveFollowCamera();
        PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().SetTrigger("death");
        // Invoke counts scaled time, so at 0.3 the panel appears after about 1.5 / 0.3 = 5 real
        // seconds. Retry restores the scale to 1.
        Time.timeScale = .3f;
        FeedBackManager.Instance.FadeScreen();
        Invoke("EnableGameOverPanel", 1.5f);
        InterfaceManager.Instance.UpdateInterface();
        PlayerPrefs.SetInt("mGold", 0);
        // Relics are stored as a string for ReplayRelics to read on the next new run. Setting
        // "Continu" to 0 makes the next Start begin a fresh run.
        PlayerPrefs.SetString("Relics", PlayerRelicManager.Instance.ToString());
        PlayerPrefs.SetInt("Continu", 0);

        PlayerPrefs.DeleteKey("Parrot");
        PlayerPrefs.DeleteKey("Weapon");
        PlayerPrefs.DeleteKey("Berserk");

        MissionManager.instance.SaveMissionUp();

    }
    public void EnableGameOverPanel()
    {

        InterfaceManager.Instance.EnableGameOverPanel();

    }

    public void Retry()
    {
        FeedBackManager.Instance.DisableFade();
        Time.timeScale = 1;
    }

    public void Win()
    {

    }
    #region Accessors
    /// <summary>
    /// Write-only. Setting 5 and then 3 leaves 5.
    /// </summary>
    public int MaxLevel
    {
        set
        {
            if (value > m_MaxLevel)
            {
                m_MaxLevel = value;
            }
        }
    }

    public Language Language
    {
        get { return m_Language; }
        set 
        { 
            m_Language = value;
            // Reinitialising the wording manager makes text follow the new language.
            m_WordingManager.Init();
        }
    }

    public GameObject GetShopRelic { get => m_RelicManager.GetRelic(Rarity.Shop).gameObject; }

    public int CurrentIndexDropTable { get => m_CurrentIndexDropTable; }

    public int CurrentLevel { get => m_CurrentLevel; set => m_CurrentLevel = value; }

    public int ChanceToHaveChest { get => m_ChanceToHaveChest; set => m_ChanceToHaveChest = value; }
    public int ChanceToHaveRelic { get => m_ChanceToHaveRelic; set => m_ChanceToHaveRelic = value; }
    public int RarityRelic { get => m_RarityRelic; set => m_RarityRelic = value; }

    public int Luck { get => m_luck; set => m_luck = value; }

    #endregion
    public DialogueId GetDialID()
    {
        // Returns the shop dialogue of the current level's table, which defaults to DialogueId.S1.
        return m_Levels[m_CurrentLevel].ShopDial();
    }

}

/// <summary>
/// One weighted table entry. probabilityWeight is the input, while probabilityPercent and the range
/// bounds are derived by ValidateTable and TotalWeight.
/// </summary>
public abstract class GenericLootDropItem<T>
{
    public T item;
    public float probabilityWeight;
    public float probabilityPercent;
    [HideInInspector]
    public float probabilityRangeFrom;
    [HideInInspector]
    public float probabilityRangeTo;

    protected GenericLootDropItem() { }
}

[System.Serializable]
public class GenericLootDropItemGameObject : GenericLootDropItem<GameObject>
{
    public GenericLootDropItemGameObject() : base()
    {

    }
}

public abstract class GenericLootDropTable<T, U> where T : GenericLootDropItem<U>
{
    [Header("Ennemis possible durant le niveau")]
    [SerializeField]
    public List<T> m_EnnemyGroup;
    [Header("Tresor possible durant le niveau")]
    [SerializeField]
    public List<T> m_Chest;
    [SerializeField]
    [Header("Decor possible durant le niveau")]
    public List<T> m_IslandList;
    private float probabilityTotalWeight;
    [SerializeField]
    private DialogueId m_DialID =DialogueId.S1;

    protected GenericLootDropTable() 
    {

    }

    /// <summary>
    /// Builds cumulative ranges and display percentages. For example, weights 1 and 3 give ranges
    /// 0–1 and 1–4, and percentages 25 and 75. A null or empty list is left untouched. A negative
    /// weight is reset to 0 and gets no range in that pass.
    /// </summary>
    public void ValidateTable(List<T> listProb)
    {
        if (listProb != null)
        {
            if (listProb.Count > 0)
            {
                float total = 0;

                foreach (T lootDrop in listProb)
                {
                    if (lootDrop.probabilityWeight >= 0.0f)
                    {
                        lootDrop.probabilityRangeFrom = total;
                        total += lootDrop.probabilityWeight;
                        lootDrop.probabilityRangeTo = total;
                    }
                    else
                    {
                        Debug.Log("You can't have negative weight on an item. Reseting item's weight to 0.");
                        lootDrop.probabilityWeight = 0.0f;
                    }
                }

                // Recalculate each item's % chance of apearing based on its weight:
                foreach (T lootDrop in listProb)
                {
                    // Divides by the total summed in the first loop, so both loops see the same
                    // weights.
                    lootDrop.probabilityPercent = (lootDrop.probabilityWeight / total) * 100;
                }
            }
        }

    }
    /// <summary>
    /// Calcule les plages de probabilité et retourne le poids total
    /// </summary>
    /// <returns></returns>
    private float TotalWeight(List<T> listProb)
    {
        float total = 0;

        foreach (T lootDrop in listProb)
        {
            if (lootDrop.probabilityWeight >= 0.0f)
            {
                lootDrop.probabilityRangeFrom = total;
                total += lootDrop.probabilityWeight;
                lootDrop.probabilityRangeTo = total;
            }
            else
            {
                Debug.Log("You can't have negative weight on an item. Reseting item's weight to 0.");
                lootDrop.probabilityWeight = 0.0f;
            }


        }
        return total;
    }

    /// <summary>
    /// Output Aléatoire d'un ennemi
    /// </summary>
    /// <returns></returns>
    public T LootProbability(List<T> listProb)
    {

        // Draws a float from 0 to the total weight and returns the first entry whose range
        // strictly contains it. With weights 1 and 3, a draw of 2.5 returns the second entry. A
        // zero-weight entry has equal bounds and is never matched. When nothing matches, the first
        // entry is returned, so the list must not be empty.
        float rand = Random.Range(0.0f, (TotalWeight(listProb)));

        foreach (T lootDrop in listProb)
        {
            if (rand > lootDrop.probabilityRangeFrom && rand < lootDrop.probabilityRangeTo)
            {
                return lootDrop;
            }
        }

        Debug.Log("Item couldn't be picked... Be sure that all of your active loot drop tables have assigned at least one item!");

        // Return a failsafe item while also avoiding a compiler warning. Make sure your Item tables can never be empty:
        return listProb[0];
    }

    public DialogueId ShopDial()
    {
        return m_DialID;
    }

    public T GetIsland(int n)
    {
        return m_IslandList[n];
    }

    public T GetChest(int n)
    {
      return m_Chest[n]; 
    }

    public List<T> GetEnnemyGroup()
    {
        return m_EnnemyGroup;
    }
}

[System.Serializable]
public class GenericLootDropTableGameObject : GenericLootDropTable<GenericLootDropItemGameObject, GameObject>
{
    public GenericLootDropTableGameObject() : base()
    {

    }
}
