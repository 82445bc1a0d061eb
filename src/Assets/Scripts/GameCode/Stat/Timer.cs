/*
 * Countdown shown as mm:ss text. EnableTimer sets the seconds, shows the text and starts it.
 * Update subtracts frame time and redraws; when the value drops below zero it clamps to 0, hides
 * the text and stops. StopTime does the same at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    [SerializeField]
    private float m_Timer;

    [SerializeField]
    private Text m_Text;
    [SerializeField]
    private bool m_Active;
    public static Timer instance;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
        if (!m_Active)
            return;

        m_Timer -= Time.deltaTime;

        if (m_Timer < 0)
        {
            m_Timer = 0;
            m_Text.gameObject.SetActive(false);
            m_Active = false;
            return;
        }

        // Worked case: 125.7 seconds gives minutes 2 and seconds 5, shown as "02:05".
        int minutes = Mathf.FloorToInt(m_Timer / 60);
        int seconds = Mathf.FloorToInt(m_Timer % 60);

        m_Text.text = minutes.ToString("00") + ":" + seconds.ToString("00");

    }


    public void EnableTimer(float seconds)
    {
        m_Timer = seconds;
        m_Text.gameObject.SetActive(true);
        m_Active = true;
    }

    public float GetTime()
    {
        return m_Timer;
    }

    public void StopTime()
    {
        m_Timer = 0;
        m_Text.gameObject.SetActive(false);
        m_Active = false;
    }
}
