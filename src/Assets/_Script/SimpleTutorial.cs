/*
 * Shows tutorial step objects only on the very first launch, using the "tuto" PlayerPrefs key as
 * the marker.
 */
using UnityEngine;

public class SimpleTutorial : MonoBehaviour
{
    [SerializeField]
    protected bool m_Tutorial;

    [SerializeField]
    protected GameObject[] m_StepTutorial;
    [SerializeField]
    protected EnableDragAndDrop m_EnableDragAndDrop;
    public bool Tutorial { get => m_Tutorial; set => m_Tutorial = value; }

    public static SimpleTutorial instance;

    private void Awake()
    {
        instance = this;
        // The key is written on the first run, so every later Awake turns this component off and
        // OnEnable never starts steps. Awake runs before OnEnable, so the flag is set in time.
        if (PlayerPrefs.HasKey("tuto"))
        {
            m_Tutorial = false;
            enabled = false;
        }
        else 
        {
            m_Tutorial = true;
            PlayerPrefs.SetString("tuto", "MadeTuto");
        }

    }
    private void OnEnable()
    {
        if (m_Tutorial)
        {
            StartTutorial();
        }
    }
    private void OnMouseDown()
    {
        if (m_Tutorial)
        {
            DisableAllStep();
        }
    }

    private void StartTutorial()
    {
        PlayStep(0);
    }

    /// <summary>
    /// Hides every step, then shows the one at index.
    /// </summary>
    public void PlayStep(int index)
    {
        for(int i = 0; i < m_StepTutorial.Length; i++)
        {
            m_StepTutorial[i].SetActive(false);
        }
        m_StepTutorial[index].SetActive(true);
    }


    private void DisableAllStep()
    {
        for (int i = 0; i < m_StepTutorial.Length; i++)
        {
            m_StepTutorial[i].SetActive(false);
        }
    }

    public void EndTutorial()
    {
        if(!m_Tutorial)
        {
            DisableAllStep();
        }
    }
}
