/*
 * Base for a mission component. It holds the mission's inspector setup (type, triggering event and
 * scene, target InitValue, reward relic, wording ids, display flags and the counted stat) and its
 * progress in m_Value and m_Succes. Subclasses supply InitMission and CheckMission. Progress
 * round-trips through SaveMission: SaveMissionData takes a snapshot and LoadSaveData copies one
 * back.
 */
using System;
using Game;
using Player;
using UnityEngine;
using Event = Game.GameEvent;

[Serializable]
public abstract class AMission : MonoBehaviour
{
    /// <summary>
    /// Null until SaveMissionData runs or DataMissionSave is set, and LoadSaveData reads it without
    /// a check.
    /// </summary>
    private SaveMission m_Save;

    [SerializeField] private MissionType m_TypeMission;
    
    [SerializeField] private GameEvent Event;
    [SerializeField] private Scene SceneEvent;

    private int m_Value;

    [Header("Valeur pour récompense")] [SerializeField]
    private int m_InitValue;

    private bool m_Succes;

    private bool m_IsInit;

    [Header("Reward")]
    [SerializeField] private Relic m_Reward;

    [SerializeField] private WordingId m_Description;

    [SerializeField] private WordingId m_RewardDescription;

    [SerializeField] private bool m_IsBar;

    [SerializeField] private bool m_IsCompteur;

    [Header("ID A Compter")] [SerializeField]
    private Game.StatID m_IDACOMPTER;

    [SerializeField] private WordingId m_MissionName;

    public abstract void CheckMission();

    public abstract void InitMission();

    public int ValueMission
    {
        get => m_Value;
        set => m_Value = value;
    }

    public WordingId MissionName => m_MissionName;

    public Game.StatID IdACompter => m_IDACOMPTER;

    public bool IsCompteur => m_IsCompteur;

    public bool IsBar => m_IsBar;

    public WordingId RewardDescription => m_RewardDescription;

    public Relic Reward => m_Reward;

    public WordingId Description => m_Description;

    public bool Succes
    {
        get => m_Succes;
        set => m_Succes = value;
    }

    public bool IsInit
    {
        get => m_IsInit;
        set => m_IsInit = value;
    }

    public int InitValue
    {
        get => m_InitValue;
        set => m_InitValue = value;
    }

    /// <summary>
    /// Overwrites InitValue, the current value, success and mission type from the snapshot; IsInit
    /// is not part of the snapshot.
    /// </summary>
    public void LoadSaveData()
    {
        m_InitValue = m_Save.InitValue;
        m_Value = m_Save.CurrentValue;
        m_Succes = m_Save.Succes;
        m_TypeMission = m_Save.TypeMission;
    }

    public void SaveMissionData()
    {
        m_Save = new SaveMission(m_Value, m_InitValue, m_Succes, m_TypeMission);
    }

    public SaveMission DataMissionSave
    {
        get => m_Save;
        set => m_Save = value;
    }

    public MissionType AMissionType
    {
        get => m_TypeMission;
        set => m_TypeMission = value;
    }

    public Scene SceneEvt => SceneEvent;

    public GameEvent GameEvt => Event;
}


[Serializable]
public class SaveMission
{
    private int m_Value;

    private int m_InitValue;

    private bool m_Succes;

    private MissionType m_typeMission;

    /// <summary>
    /// The arguments come in the order current value, initial value, success, type, matching the
    /// call in SaveMissionData.
    /// </summary>
    public SaveMission(int value, int InitValue, bool Succes, MissionType typeMission)
    {
        m_Value = value;
        m_InitValue = InitValue;
        m_Succes = Succes;
        m_typeMission = typeMission;
    }

    public int CurrentValue
    {
        get => m_Value;
        set => m_Value = value;
    }

    public int InitValue
    {
        get => m_InitValue;
        set => m_InitValue = value;
    }

    public bool Succes
    {
        get => m_Succes;
        set => m_Succes = value;
    }

    public MissionType TypeMission
    {
        get => m_typeMission;
        set => m_typeMission = value;
    }
}
