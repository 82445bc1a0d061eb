/*
 * Shows one QuestUI panel per mission slot. Awake sets instance and plays each panel's "start"
 * trigger 0.2 seconds apart, then shows the next button. Start waits frame by frame until
 * MissionManager reports ready, because loading or generating may not have finished. ActiveQuest
 * refreshes a single panel after SwitchMission replaces its mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionUI : MonoBehaviour {

    [SerializeField]
    private List<QuestUI> m_Quest;
    [SerializeField]
    private GameObject m_BtnNext;

    public static MissionUI instance;

    private void Awake()
    {
        instance = this;
        StartCoroutine(ActiveAnimQuest());
    }

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(WaitForInitUI());
        
	}

    private void InitQuestUI()
    {
        // m_Quest needs at least as many panels as there are mission slots, or the index goes out
        // of range.
        for (int i = 0; i < MissionManager.instance.GameMission.Count; i++)
        {
            m_Quest[i].InitQuestUI(MissionManager.instance.GameMission[i]);
        }
    }

    IEnumerator ActiveAnimQuest()
    {
        for (int i = 0; i < m_Quest.Count; i++)
        {
            m_Quest[i].GetComponent<Animator>().SetTrigger("start");
            yield return new WaitForSeconds(0.2f);
        }

        m_BtnNext.SetActive(true);
    }

    public void ActiveQuest(int index)
    {
        m_Quest[index].InitQuestUI(MissionManager.instance.GameMission[index]);
        m_Quest[index].GetComponent<Animator>().SetTrigger("start");
    }




    IEnumerator WaitForInitUI()
    {
        while(!MissionManager.instance.isReady)
        {
            yield return null;
        }

        InitQuestUI();
    }
}
