/*
 * Keeps counters keyed by StatID and persists them in a binary file. Awake loads stats.dat from
 * the persistent data path when it exists, otherwise the list starts empty. IncreaseStat adds to
 * an existing counter or creates one, and the getters search the list linearly. Save writes to
 * whatever path it is given, while Awake always reads the fixed stats.dat path.
 */
using Game;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// A mutable id and value pair; instances returned by GetStat are the stored objects themselves.
/// </summary>
[System.Serializable]
public class Statistic
{
    StatID SID;
    private int m_Value;

    public Statistic(StatID id, int value)
    {
        SID = id;
        m_Value = value;
    }

    public StatID ID { get { return SID; } set { SID = value; } }
    public int Val { get { return m_Value; } set { m_Value = value; } }
}

[System.Serializable]
public class StatManager : MonoBehaviour
{

    public static StatManager instance;
    List<Statistic> stat = new List<Statistic>();
    private int m_dmg;

    public int Dammage { get { return m_dmg; } set => m_dmg = value; }

    #region Function
    private void Awake()
    {
        instance = this;
        if (File.Exists(Application.persistentDataPath + "/stats.dat"))
        {
            // An error while reading the file propagates out of Awake and leaves the list empty.
            stat = Load(Application.persistentDataPath + "/stats.dat");
            if (stat.Count > 0)
                Debug.Log(stat[0].ID.ToString() + " " + stat[0].Val.ToString());
            Debug.Log("EXIST");
        }
        else
        {
            Debug.Log("File doest not exist");
        }
    }

    /// <summary>
    /// Format: entry count, then for each entry its StatID as an int followed by its value. Two
    /// stats give count 2 and then four ints.
    /// </summary>
    public void Save(string path)
    {
        FileStream file = File.Create(path);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(stat.Count);
        foreach (Statistic statistic in stat)
        {
            writer.Write((int)statistic.ID);
            writer.Write(statistic.Val);
        }
        writer.Close();
    }

    public List<Statistic> Load(string path)
    {
        FileStream file = File.Open(path, FileMode.Open);
        BinaryReader reader = new BinaryReader(file);
        List<Statistic> data = new List<Statistic>();
        int count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            // The int is cast to StatID without a range check, so a number with no named member
            // still loads.
            StatID id = (StatID)reader.ReadInt32();
            int value = reader.ReadInt32();
            data.Add(new Statistic(id, value));
        }
        reader.Close();
        return data;
    }

    /// <summary>
    /// Adds to the first entry with this id. A missing id is created with value as its starting
    /// total, and a negative value lowers the total.
    /// </summary>
    public void IncreaseStat(StatID id, int value)
    {
        for (int i = 0; i < stat.Count; i++)
        {
            if (id == stat[i].ID)
            {
                stat[i].Val += value;
                return;
            }
        }
        Statistic newStat = new Statistic(id, value);
        stat.Add(newStat);
    }
    public int GetStatValue(StatID id)
    {
        for (int i = 0; i < stat.Count; i++)
        {
            if (stat[i].ID == id)
            {
                return stat[i].Val;
            }
        }
        // A missing stat returns -1, which cannot be told apart from a stat whose stored value is
        // -1.
        return -1;
    }

    public Statistic GetStat(StatID id)
    {
        for (int i = 0; i < stat.Count; i++)
        {
            if (stat[i].ID == id)
            {
                return stat[i];
            }
        }
        // Returns the live entry, so changing its Val changes the stored total; returns null when
        // absent.
        return null;
    }
    #endregion
}
