/*
 * Saves and restores a run. SaveManager.SaveData writes player stats, level, potions, map index,
 * relic list, luck and gold into PlayerPrefs, with "Continu" set to 1 to mark a save. LoadData
 * reads them back and then replays the map state for the saved island index. LevelsIsland holds
 * two integer lists and an island count and writes them to, and reads them from, a binary file.
 * SaveData wraps a single LevelsIsland.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Player;

public class CreateNewGame : MonoBehaviour
{
    [SerializeField]
    private int nombreTotalNiveau;
    void Start()
    {

    }
    void Update()
    {

    }
}
[System.Serializable]
public class SaveData
{
    public static SaveData instance;

    protected LevelsIsland mapIsland;

    private void Awake()
    {
        instance = this;
    }

    public LevelsIsland levelsIsland
    {
        get { return mapIsland; }
        set { mapIsland = value; }
    }
}

[System.Serializable]
public class LevelsIsland
{

    List<int> m_NumberIslandBranch;
    List<int> m_IslandID;
    private int m_NumberIsland;

    public LevelsIsland()
    {
        m_NumberIslandBranch = new List<int>();
        m_IslandID = new List<int>();
        m_NumberIsland = 0;
    }

    public void AddNumberIslandBranch(int value)
    {
        m_NumberIslandBranch.Add(value);
    }

    public void AddIslandID(int value)
    {
        m_IslandID.Add(value);
    }

    public int GetNumberIslandBranch(int index)
    {
        return m_NumberIslandBranch[index];
    }

    public int GetNumberIslandID(int index)
    {
        return m_IslandID[index];
    }

    public int NumberIsland { get { return m_NumberIsland; } set { m_NumberIsland = value; } }

    /// <summary>
    /// Writes a presence flag and, only if islandData is not null, the branch count and values, the
    /// id count and values, and NumberIsland. All numbers are 4-byte ints. Branches [2,3] with ids
    /// [5] and count 4 write true,2,2,3,1,5,4. File.Create replaces any existing file.
    /// </summary>
    public void Save(string path, LevelsIsland islandData)
    {
        FileStream file = File.Create(path);
        BinaryWriter writer = new BinaryWriter(file);
        // The flag lets Load return null for a saved null without reading further.
        writer.Write(islandData != null);
        if (islandData != null)
        {
            writer.Write(islandData.m_NumberIslandBranch.Count);
            foreach (int value in islandData.m_NumberIslandBranch)
                writer.Write(value);
            writer.Write(islandData.m_IslandID.Count);
            foreach (int value in islandData.m_IslandID)
                writer.Write(value);
            writer.Write(islandData.m_NumberIsland);
        }
        writer.Close();
    }

    /// <summary>
    /// Must read in exactly the order Save wrote. FileMode.Open throws if the file is absent, and a
    /// truncated file throws EndOfStreamException.
    /// </summary>
    public LevelsIsland Load(string path)
    {
        FileStream file = File.Open(path, FileMode.Open);
        BinaryReader reader = new BinaryReader(file);
        LevelsIsland data = null;
        if (reader.ReadBoolean())
        {
            data = new LevelsIsland();
            int branchCount = reader.ReadInt32();
            for (int i = 0; i < branchCount; i++)
                data.AddNumberIslandBranch(reader.ReadInt32());
            int idCount = reader.ReadInt32();
            for (int i = 0; i < idCount; i++)
                data.AddIslandID(reader.ReadInt32());
            data.NumberIsland = reader.ReadInt32();
        }
        reader.Close();
        return data;
    }
}

public class SaveManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_FightCard;
    private bool m_Load;

    public bool Load
    {
        get { return m_Load; }
    }

    public static SaveManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Pressing R marks that no run can be continued and drops the relic, tutorial and intro keys.
    /// The other saved values remain in PlayerPrefs.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.SetInt("Continu", 0);
            PlayerPrefs.DeleteKey("Relics");
            PlayerPrefs.DeleteKey("Tutorial");
            PlayerPrefs.DeleteKey("intro");
        }
    }
    public void SaveData()
    {
        PlayerPrefs.SetInt("Continu", 1);
        PlayerPrefs.SetInt("PLife", PlayerData.Instance.Life);
        PlayerPrefs.SetInt("PMaxLife", PlayerData.Instance.MaxLife);
        PlayerPrefs.SetInt("PFixedDegat", PlayerData.Instance.PassiveAttaque);
        PlayerPrefs.SetInt("GameLevel", GameManager.Instance.CurrentLevel);
        PlayerPrefs.SetInt("Potion", PlayerData.Instance.Inventory.NbPotions);
        PlayerPrefs.SetInt("IndexCarte", CarteManager.instance.GetIndexMap());
        // Relics are stored as the comma-separated ItemId names from PlayerRelicManager.ToString,
        // which RelicManager.LoadRelic parses back.
        PlayerPrefs.SetString("Relics", Player.PlayerRelicManager.Instance.ToString());
        PlayerPrefs.SetInt("Luck", GameManager.Instance.Luck);
        PlayerPrefs.SetInt("Gold", PlayerData.Instance.Coin);
    }

    public void LoadData()
    {
        // Set before restoring anything, so other code reading Load sees that a saved run is being
        // restored.
        m_Load = true;

        PlayerData.Instance.MaxLife = PlayerPrefs.GetInt("PMaxLife");
        PlayerData.Instance.Life = PlayerPrefs.GetInt("PLife");
        PlayerData.Instance.PassiveAttaque = PlayerPrefs.GetInt("PFixedDegat");
        PlayerData.Instance.Inventory.NbPotions = PlayerPrefs.GetInt("Potion");
        // The stored level is reduced by one on load; a saved 3 restores CurrentLevel as 2.
        GameManager.Instance.CurrentLevel = PlayerPrefs.GetInt("GameLevel") - 1;
        PlayerData.Instance.Coin = PlayerPrefs.GetInt("Gold");

        // Only the key's presence matters, and its value is not read.
        if (PlayerPrefs.HasKey("Parrot"))
        {
            PlayerData.Instance.GetCompanion().SetActive(true);
        }

        GameManager.Instance.Luck = PlayerPrefs.GetInt("Luck");
        
        LoadMap();
    }

    public void LoadMap()
    {
        // GetInt returns 0 when the key is missing, which selects the first-island case.
        InitIslandLoad(PlayerPrefs.GetInt("IndexCarte"));
    }

    /// <summary>
    /// Index 0 only plays animation "1" and hides the map. Indexes 1 to 3 also set the map index,
    /// play animation index+1, enable that button, grant gems, show the fight card and play fight
    /// song index-1. Other values change nothing.
    /// </summary>
    private void InitIslandLoad(int indexCarte)
    {
        switch (indexCarte)
        {
            case 0:
                CarteManager.instance.SetTriggerAnim("1");
                CarteManager.instance.HideCarteFn();
                break;
            case 1:
                CarteManager.instance.SetIndexMap(1);
                CarteManager.instance.SetTriggerAnim("2");
                CarteManager.instance.EnableButtonIndex(1);
                CarteManager.instance.HideCarteFn();
                // Island 1 calls WinGem while islands 2 and 3 call AddGem with their index.
                ActionPoint.PAManager.Instance.WinGem();
                m_FightCard.SetActive(true);
                AudioManager.instance.SwitchFightSong(0);
                break;
            case 2:
                CarteManager.instance.SetTriggerAnim("3");
                CarteManager.instance.SetIndexMap(2);
                CarteManager.instance.EnableButtonIndex(2);
                CarteManager.instance.HideCarteFn();
                ActionPoint.PAManager.Instance.AddGem(2);
                m_FightCard.SetActive(true);
                AudioManager.instance.SwitchFightSong(1);
                break;
            case 3:
                CarteManager.instance.SetIndexMap(3);
                CarteManager.instance.SetTriggerAnim("4");
                CarteManager.instance.EnableButtonIndex(3);
                CarteManager.instance.HideCarteFn();
                ActionPoint.PAManager.Instance.AddGem(3);
                AudioManager.instance.SwitchFightSong(2);
                m_FightCard.SetActive(true);
                break;
            default:
                break;
        }
    }
}
