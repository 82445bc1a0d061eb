/*
 * Acts as a scene singleton for an exploration run. On Awake it shuffles the serialized island
 * list and keeps at most three islands. It then takes the first enemy group from the first kept
 * island, and CurrentGroup exposes that group. The island list must not be empty, because Init
 * indexes element 0.
 */
using Ennemy;
using Fight;
using Interface;
using System.Collections.Generic;
using UnityEngine;

public class ExplorerManager : MonoBehaviour
{
    [SerializeField]
    private List<ExplorerIsand> m_explorerIsland;
    [SerializeField]
    private GameObject m_currentGroup;

    private int m_IndexGroup;

    [SerializeField]
    private CardFight[] m_Card;

    [SerializeField]
    private CardFight m_boss;

    private int m_InitIndex;

    public static ExplorerManager instance;



    public GameObject CurrentGroup
    {
        get
        {
            return m_currentGroup;
        }
    }

    private void Awake()
    {
        instance = this;
        Init();
    }

    private void Init()
    {
        // Fisher–Yates shuffle: each slot i swaps with a random slot from i to the end, so every
        // ordering is equally likely. For example, with 5 islands, slot 0 can take any of the 5.
        for (int i = 0; i < m_explorerIsland.Count; i++)
        {
            ExplorerIsand temp = m_explorerIsland[i];
            int RandomIndex = Random.Range(i,m_explorerIsland.Count);
            m_explorerIsland[i] = m_explorerIsland[RandomIndex];
            m_explorerIsland[RandomIndex] = temp;
        }

        // Removes entries from the back down to index 3, so 5 islands become 3. A list of three or
        // fewer is left unchanged.
        for (int i = m_explorerIsland.Count - 1; i >= 3; i--)
        {
            m_explorerIsland.RemoveAt(i);
        }

        m_currentGroup = m_explorerIsland[0].GetGroup();
    }

    public void InitQuest()
    {
        // When the next group index reaches m_InitIndex, it logs "Boss" and stops here.
        if (m_IndexGroup + 1 >= m_InitIndex)
        {
            Debug.Log("Boss");
            return;
        }
    }

    public void NextFight()
    {
        
    }




    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
