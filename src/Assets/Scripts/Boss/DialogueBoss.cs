/*
 * Plays the boss's "next" dialogue animation on a left click after CanActive is called, then
 * enables the fight buttons.
 */
using UnityEngine;
using Fight;

public class DialogueBoss : MonoBehaviour
{
    bool m_CanActive;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_CanActive)
            return;

        if (m_CanActive && Input.GetMouseButtonDown(0))
        {
            GetComponent<Animator>().SetTrigger("next");
            FightManager.Instance.EnableButton(true);
            // Clearing the flag lets each CanActive call allow one advance.
            m_CanActive = false;

        }
    }

    public void CanActive()
    {
        m_CanActive = true;
    }
}
