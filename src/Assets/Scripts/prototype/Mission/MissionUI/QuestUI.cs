/*
 * Fills one mission panel. ResetUI hides every part and restores the bar colour, then InitQuestUI
 * shows the completion mark and reward button for a succeeded mission. It also shows a fill bar
 * for IsBar missions and a value/target counter for IsCompteur missions. The description and
 * reward text are set once WordingManager is ready. MissionUI reuses panels when a slot changes,
 * which is why each fill starts with a reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
using Player;

public class QuestUI : MonoBehaviour {

    [SerializeField]
    private Text m_DescrptionText;
    [SerializeField]
    private  Text m_CompteurValue;
    [SerializeField]
    private Text m_RewardText;
    [SerializeField]
    private GameObject m_IsComplete;
    [SerializeField]
    private GameObject m_BtnReward;
    [SerializeField]
    private Image m_Bar;

    [SerializeField]
    private int m_id;
    /// <summary>
    /// Stays null until the first ResetUI.
    /// </summary>
    private Color? m_BarColor; // the bar's first colour, given back after a done mission's green

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ResetUI()
    {
        m_BtnReward.SetActive(false);
        m_CompteurValue.gameObject.SetActive(false);
        m_Bar.gameObject.SetActive(false);
        // The first call stores the bar's starting colour, and later calls reuse it. As a result,
        // the green of a succeeded mission does not stay when the panel shows another mission.
        m_BarColor = m_BarColor ?? m_Bar.color;
        m_Bar.color = m_BarColor.Value;
        m_IsComplete.SetActive(false);
    }

    public void InitQuestUI(GameObject mission)
    {
        ResetUI();

        if (mission.GetComponent<AMission>().Succes)
        {
            m_IsComplete.SetActive(true);
            m_BtnReward.SetActive(true);
        }

        if (mission.GetComponent<AMission>().IsBar)
        {
            m_Bar.gameObject.SetActive(true);
            if (mission.GetComponent<AMission>().Succes)
            {
                m_Bar.fillAmount = 1f;
                m_Bar.color = Color.green;
            }
            else
            {
                // The float cast avoids integer division, so 3 of 5 fills 0.6 instead of 0.
                m_Bar.fillAmount = (float)mission.GetComponent<AMission>().ValueMission / mission.GetComponent<AMission>().InitValue;
            }
        }

        StartCoroutine(waitBeforeText(mission.GetComponent<AMission>()));

        if (mission.GetComponent<AMission>().IsCompteur)
        {
            m_CompteurValue.gameObject.SetActive(true);

            // For example, 3 of 5 shows "3/5".
            m_CompteurValue.text = mission.GetComponent<AMission>().ValueMission.ToString() + "/" + mission.GetComponent<AMission>().InitValue.ToString();
        }
    }

    /// <summary>
    /// Polls every frame, since the wording table may not be loaded when the panel is filled.
    /// </summary>
    IEnumerator waitBeforeText(AMission mission)
    {
        while(!WordingManager.Instance.IsReady)
        {
            yield return null;
        }

        m_DescrptionText.text = WordingManager.Instance.GetWord(mission.Description);
        m_RewardText.text = WordingManager.Instance.GetWord(mission.RewardDescription);
    }
}
