/*
 * Keeps five live missions and the relic rewards they have earned, and stores both between
 * sessions. On Awake the single instance either reads the mission records from Mission.dat and
 * rebuilds a matching prefab per slot, or rolls a fresh set. Slots 0–1 draw from the common pool,
 * 2–3 from the medium pool and later slots from the hard pool. m_GameMission holds the live
 * objects and m_Mission their save records in the same slot order. Game events reach missions
 * through ActiveMission and ActiveMissionGen, and claiming a reward through SwitchMission keeps
 * the relic, refills the slot and rewrites both saves.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MissionManager : MonoBehaviour
{
    public static MissionManager instance;

    [SerializeField]
    private List<GameObject> m_CommonMission;
    [SerializeField]
    private List<GameObject> m_MediumMission;
    [SerializeField]
    private List<GameObject> m_HardMission;

    /// <summary>
    /// Save records, index for index with m_GameMission.
    /// </summary>
    private List<SaveMission> m_Mission = new List<SaveMission>();

    [SerializeField]
    private List<GameObject> m_GameMission = new List<GameObject>();
    /// <summary>
    /// Instantiated relic copies parented under this object, persisted in PlayerPrefs "Reward" as a
    /// comma-separated list of ItemName names.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_RelicsReward = new List<GameObject>();
    /// <summary>
    /// Stays false until GenerateMissions or LoadAndGenerateMission finishes; MissionUI polls it
    /// before filling its panels.
    /// </summary>
    private bool m_isReady = false;


    void Awake()
    {
        // A second copy removes only this component and returns, so the first instance keeps its
        // missions.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);

        // Generating writes the file, so later launches take the load branch.
        if(File.Exists(Application.persistentDataPath + "/Mission.dat"))
        {
            m_Mission = Load(Application.persistentDataPath + "/Mission.dat");
            LoadAndGenerateMission();
            Debug.Log("LoadFIle");
        }
        else
        {
            GenerateMissions();
        }

        if(PlayerPrefs.HasKey("Reward"))
        {
            LoadRelic();
        }
    }
    // Use this for initialization
    void Start()
    {
        
    }

    public void LoadRelic()
    {
        // RemoveEmptyEntries makes the empty string left by ResetRelic yield no relics, and "a,,b"
        // yields two.
        string[] cutString = PlayerPrefs.GetString("Reward").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var item in cutString)
        {
            // Enum.Parse throws on a name that is not in Game.ItemName, which ends the loop there.
            Game.ItemName itemId = (Game.ItemName)Enum.Parse(typeof(Game.ItemName), item);
            var tmp = Instantiate(Player.RelicManager.instance.GetRelicById(itemId).gameObject, Vector3.zero, Quaternion.identity, this.transform);

            m_RelicsReward.Add(tmp); 
        }
    }

    public void ResetRelic()
    {
        m_RelicsReward.Clear();
        PlayerPrefs.SetString("Reward", string.Empty);
    }

    /// <summary>
    /// A consumable is activated at once. Any other relic raises the Treasure/LootRelic event and
    /// is then equipped, once per relic in the list.
    /// </summary>
    public void EquipRelic()
    {
        for (int i = 0; i < m_RelicsReward.Count; i++)
        {
            if (m_RelicsReward[i].GetComponent<Player.ARelic>().IsConsommable)
            {
                Player.PlayerRelicManager.Instance.ActiveConsommable(m_RelicsReward[i].GetComponent<Player.ARelic>());
            }
            else
            {
                Player.PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Treasure, Game.GameEvent.LootRelic);
                Player.PlayerRelicManager.Instance.Equip(m_RelicsReward[i].GetComponent<Player.Relic>());
            }            
        }
    }

    /// <summary>
    /// The index picks the tier the same way GenerateMissions does: below 2 common, below 4 medium,
    /// otherwise hard. The replacement is rolled first, and the old mission's reward is read before
    /// the old object is destroyed.
    /// </summary>
    public void SwitchMission(int index)
    {
        GameObject missionTmp;

            if (index < 2)
            {
                
                int tmpIndex = UnityEngine.Random.Range(0, m_CommonMission.Count);
                missionTmp = Instantiate(m_CommonMission[tmpIndex], Vector3.zero, Quaternion.identity, this.transform);
                missionTmp.GetComponents<AMission>()[0].InitMission();
            }
            else if (index < 4)
            {
                
                    int tmpIndex = UnityEngine.Random.Range(0, m_MediumMission.Count);
                    missionTmp = Instantiate(m_MediumMission[tmpIndex], Vector3.zero, Quaternion.identity, this.transform);
                    missionTmp.GetComponents<AMission>()[0].InitMission();

            }
            else
            {

                int tmpIndex = UnityEngine.Random.Range(0, m_HardMission.Count);
                missionTmp = Instantiate(m_HardMission[tmpIndex], Vector3.zero, Quaternion.identity, this.transform);
                missionTmp.GetComponents<AMission>()[0].InitMission();

        }
        // The reward comes from the first AMission on the outgoing slot.
        var relictmp = Instantiate(m_GameMission[index].GetComponents<AMission>()[0].Reward.gameObject, Vector3.zero, Quaternion.identity, this.transform);

        m_RelicsReward.Add(relictmp);

        // The whole reward list is rewritten on each claim.
        PlayerPrefs.SetString("Reward", SaveReward());

        Destroy(m_GameMission[index]);
        m_GameMission[index] = missionTmp;
        // SaveMissionUp rebuilds its list from the live objects, so this record and the file
        // agree.
        m_Mission[index] = missionTmp.GetComponent<AMission>().DataMissionSave;

        SaveMissionUp();
        MissionUI.instance.ActiveQuest(index);
        
    }

    public List<GameObject> RelicReward()
    {
        return m_RelicsReward;
    }

    public bool isReady
    {
        get
        {
            return m_isReady;
        }
    }
    public List<GameObject> GameMission
    {
        get
        {
            return m_GameMission;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing R deletes only the file, and the missions in memory stay. The next launch
        // without the file generates a new set.
        if (Input.GetKeyDown(KeyCode.R))
        {
            System.IO.File.Delete(Application.persistentDataPath + "/Mission.dat");
        }
    }

    /// <summary>
    /// Appends five slots to both lists, so it expects them empty; Awake calls it only when no save
    /// file exists. For example, i = 3 draws from the medium pool.
    /// </summary>
    public void GenerateMissions()
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < 2)
            {
                int tmpIndex = UnityEngine.Random.Range(0, m_CommonMission.Count);
                GameObject missionTmp = Instantiate(m_CommonMission[tmpIndex], Vector3.zero, Quaternion.identity, this.transform);
                missionTmp.GetComponents<AMission>()[0].InitMission();
                m_GameMission.Add(missionTmp);
                m_Mission.Add(missionTmp.GetComponents<AMission>()[0].DataMissionSave);

            }
            else if (i < 4)
            {
                int tmpIndex = UnityEngine.Random.Range(0, m_MediumMission.Count);
                GameObject missionTmp = Instantiate(m_MediumMission[tmpIndex], Vector3.zero, Quaternion.identity, this.transform);
                missionTmp.GetComponents<AMission>()[0].InitMission();
                m_GameMission.Add(missionTmp);
                m_Mission.Add(missionTmp.GetComponents<AMission>()[0].DataMissionSave);
            }
            else
            {
                int tmpIndex = UnityEngine.Random.Range(0, m_HardMission.Count);
                GameObject missionTmp = Instantiate(m_HardMission[tmpIndex], Vector3.zero, Quaternion.identity, this.transform);
                missionTmp.GetComponents<AMission>()[0].InitMission();
                m_GameMission.Add(missionTmp);
                m_Mission.Add(missionTmp.GetComponents<AMission>()[0].DataMissionSave);
            }
        }

        Save(Application.persistentDataPath + "/Mission.dat", m_Mission);
        m_isReady = true;
    }

    /// <summary>
    /// File.Create replaces any existing file, so each save holds only the list passed in.
    /// </summary>
    public void Save(string path, List<SaveMission> missions)
    {
        BinaryFormatter formatter = new BinaryFormatter();

        FileStream stream = File.Create(path);

        formatter.Serialize(stream, missions);

        stream.Close();
    }

    public List<SaveMission> Load(string path)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // The binder limits which types the stream may bring back; see MissionSaveBinder.
        formatter.Binder = new MissionSaveBinder();

        using FileStream stream = File.Open(path, FileMode.Open);

        // The cast throws if the stored root object is not a List<SaveMission>.
        List<SaveMission> missions = (List<SaveMission>)formatter.Deserialize(stream);

        stream.Close();

        return missions;
    }

    /// <summary>
    /// For each saved record, the first prefab of the slot's tier whose first AMission has the same
    /// type is instantiated, without InitMission. A second pass then hands each live mission its
    /// saved record and calls LoadSaveData. The list length comes from the file, and slots from 4
    /// on use the hard pool.
    /// </summary>
    public void LoadAndGenerateMission()
    {
        for (int i = 0; i < m_Mission.Count; i++)
        {
            if (i < 2)
            {
                for (int j = 0; j < m_CommonMission.Count; j++)
                {
                    if (m_Mission[i].TypeMission == m_CommonMission[j].GetComponents<AMission>()[0].AMissionType)
                    {
                        GameObject missionTmp = Instantiate(m_CommonMission[j], Vector3.zero, Quaternion.identity, this.transform);
                        m_GameMission.Add(missionTmp);
                        break;
                    }
                }
            }
            else if (i < 4)
            {
                for (int j = 0; j < m_MediumMission.Count; j++)
                {
                    if (m_Mission[i].TypeMission == m_MediumMission[j].GetComponents<AMission>()[0].AMissionType)
                    {
                        GameObject missionTmp = Instantiate(m_MediumMission[j], Vector3.zero, Quaternion.identity, this.transform);
                        m_GameMission.Add(missionTmp);
                        break;
                    }
                }
            }
            else
            {
                for (int j = 0; j < m_HardMission.Count; j++)
                {
                    if (m_Mission[i].TypeMission == m_HardMission[j].GetComponents<AMission>()[0].AMissionType)
                    {
                        GameObject missionTmp = Instantiate(m_HardMission[j], Vector3.zero, Quaternion.identity, this.transform);
                        m_GameMission.Add(missionTmp);
                        break;
                    }
                }

            }

            // Each pass adds at most one object, so a count still equal to i means no match. The
            // new mission's own record then overwrites the saved one, so the second pass loads
            // fresh data into it.
            if (m_GameMission.Count == i)
            {
                // No prefab of its tier has the saved type: a new mission of the tier takes the slot.
                List<GameObject> tier = i < 2 ? m_CommonMission : i < 4 ? m_MediumMission : m_HardMission;
                GameObject missionTmp = Instantiate(tier[UnityEngine.Random.Range(0, tier.Count)], Vector3.zero, Quaternion.identity, this.transform);
                missionTmp.GetComponents<AMission>()[0].InitMission();
                m_GameMission.Add(missionTmp);
                m_Mission[i] = missionTmp.GetComponents<AMission>()[0].DataMissionSave;
            }
        }

        for (int i = 0; i < m_GameMission.Count; i++)
        {
            // The record is assigned before LoadSaveData so that it restores from that record.
            m_GameMission[i].GetComponent<AMission>().DataMissionSave = m_Mission[i];
            m_GameMission[i].GetComponent<AMission>().LoadSaveData();
        }


        m_isReady = true;
    }


    /// <summary>
    /// A slot object can carry several AMission components, and each one whose event, scene and
    /// stat ID all match gets CheckMission.
    /// </summary>
    public void ActiveMission(Game.GameEvent evt, Game.Scene scene, Game.StatID id)
    {
        for (int i = 0; i < GameMission.Count; i++)
        {
            var missions = GameMission[i].GetComponents<AMission>();

            foreach (var item in missions)
            {
                if (item.GameEvt == evt && item.SceneEvt == scene && id == item.IdACompter)
                {
                    item.CheckMission();
                }
            }
        }
    }

    /// <summary>
    /// Same as ActiveMission but without the stat ID filter.
    /// </summary>
    public void ActiveMissionGen(Game.GameEvent evt, Game.Scene scene)
    {
        for (int i = 0; i < GameMission.Count; i++)
        {
            var missions = GameMission[i].GetComponents<AMission>();

            foreach (var item in missions)
            {
                if (item.GameEvt == evt && item.SceneEvt == scene)
                {
                    item.CheckMission();
                }
            }
        }
    }

    /// <summary>
    /// The snapshot is taken from the live missions' current data, so progress they saved through
    /// SaveMissionData reaches the file.
    /// </summary>
    public void SaveMissionUp()
    {
        List<SaveMission> tmpListSave = new List<SaveMission>();

        for (int i = 0; i < m_GameMission.Count; i++)
        {
            tmpListSave.Add(m_GameMission[i].GetComponents<AMission>()[0].DataMissionSave);
        }

        Save(Application.persistentDataPath + "/Mission.dat", tmpListSave);

    }

    /// <summary>
    /// Joins the ItemId names with commas, for example two relics give "X,Y"; LoadRelic parses this
    /// back with Enum.Parse.
    /// </summary>
    public string SaveReward()
    {
        List<string> tmpListSave = new List<string>();

        for (int i = 0; i < m_RelicsReward.Count; i++)
        {
            tmpListSave.Add(m_RelicsReward[i].GetComponent<Item.GameItem>().ItemId.ToString());
        }

        return string.Join(",", tmpListSave.ToArray());

    }

    // Only lets the mission save file bring back the game's own types, lists and plain values.
    private sealed class MissionSaveBinder : SerializationBinder
    {
        /// <summary>
        /// Accepts a type from the assembly that defines SaveMission, a primitive, an enum, string
        /// or a List&lt;&gt;. An unknown name or any other type throws, which aborts Deserialize.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);

            if (type != null && (type.Assembly == typeof(SaveMission).Assembly
                || type.IsPrimitive
                || type.IsEnum
                || type == typeof(string)
                || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
            {
                return type;
            }

            throw new SerializationException("Unexpected type in mission save: " + typeName);
        }
    }
}
