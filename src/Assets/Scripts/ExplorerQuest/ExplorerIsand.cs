/*
 * Holds the serialized setup for one island: background prefabs, three enemy-group pools and a
 * boss object. GetGroup picks one of the three pools at random and then one entry from it.
 * GetBackground returns a random background. Each list needs at least one entry, because an empty
 * list makes the indexer throw.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExplorerIsand 
{
    [SerializeField]
    private List<GameObject> m_IslandBackgroud;     

    [SerializeField]
    private List<GameObject> m_CommonGroup;

    [SerializeField]
    private List<GameObject> m_MediumGroup;

    [SerializeField]
    private List<GameObject> m_HardGroup;

    [SerializeField]
    private GameObject m_boss;

    [SerializeField]
    private int m_Configura;

    private ExplorerIsand()
    {
    }

    public GameObject GetGroup()
    {
        // Integer Random.Range excludes its upper bound, so i is 0, 1 or 2 and each pool has a
        // one-in-three chance. The default branch is never taken.
        int i = Random.Range(0, 3);

        switch (i)
        {
            case 0:
                i = Random.Range(0, m_CommonGroup.Count);
                return m_CommonGroup[i];
            case 1:
                i = Random.Range(0, m_MediumGroup.Count);
                return m_MediumGroup[i];
            case 2:
                i = Random.Range(0, m_HardGroup.Count);
                return m_HardGroup[i];

            default:
                return null;
        }
    }


    public GameObject GetBackground()
    {
        int i = Random.Range(0, m_IslandBackgroud.Count);
        return m_IslandBackgroud[i];
    }
}
