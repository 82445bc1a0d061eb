/*
 * Handles one clickable chest on a chest island. Opening it once pays random gold, plays its open
 * animation and tells the owning EventIsland to count down.
 */
using UnityEngine;

public class TreasurIslandEvent : MonoBehaviour
{
    [SerializeField]
    private EventIsland m_EventIsland;

    [SerializeField]
    private int m_MinGold;

    [SerializeField]
    private int m_MaxGold;

    private void OnMouseDown()
    {
        GetComponent<Collider2D>().enabled = false;
        m_EventIsland.CheckIfChestIsDone();
        GetComponent<Animator>().SetTrigger("open");
        // Integer Random.Range excludes the upper bound, hence the +1. For example, min 10 and max
        // 20 yields 10 to 20 inclusive.
        int gold = Random.Range(m_MinGold, m_MaxGold + 1);
        PlayerData.Instance.Coin += gold;
        FeedBackManager.Instance.StealCoinFeedBack(gameObject);
    }

    public EventIsland EventIsland
    {
        set
        {
            m_EventIsland = value;
        }
    }
}
