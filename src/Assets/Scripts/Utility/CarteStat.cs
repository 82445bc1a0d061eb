/*
 * Stats panel showing critical and dodge chances as percent text and fill bars, with slot 0 of
 * both arrays for critical and slot 1 for dodge. Values refresh on each OnEnable, and buttons open
 * the tutorial or end the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarteStat : MonoBehaviour
{
    [SerializeField]
    private Text[] m_NbPercent;

    [SerializeField]
    private Image[] m_PercentStats;

    [SerializeField]
    private GameObject m_Tutorial;

    void Start()
    {
    }

    private void OnEnable()
    {
        InitCrit();
        InitEsquive();
    }

    void Update()
    {

    }

    private void InitCrit()
    {
        // The player's critical chance plus the weapon's, capped at 100. For example, 80 plus 35
        // shows "100%" with fill 1.0. There is no lower clamp.
        int CritCalcul = PlayerData.Instance.Crit + PlayerData.Instance.Inventory.Weapon.WeaponCritic;

        if ((PlayerData.Instance.Crit + PlayerData.Instance.Inventory.Weapon.WeaponCritic) > 100)
        {
            CritCalcul = 100;
        }
        m_NbPercent[0].text = CritCalcul.ToString() + "%";
        m_PercentStats[0].fillAmount = CritCalcul / 100f;
    }

    private void InitEsquive()
    {
        int esquiveCalcul = PlayerData.Instance.Esquive;

        if (PlayerData.Instance.Esquive > 100)
        {
            esquiveCalcul = 100;
        }

        m_NbPercent[1].text = esquiveCalcul.ToString() + "%";
        m_PercentStats[1].fillAmount = esquiveCalcul / 100f;
    }

    public void ShowTutorial()
    {
        m_Tutorial.SetActive(true);
        // Rebind resets the animator so the tutorial animation starts over each time it is shown.
        m_Tutorial.GetComponent<Animator>().Rebind();
        Interfaces.Inventory.InventoryUI.Instance.ShowInventory();

    }

    public void Abandon()
    {
        GameManager.Instance.GameOver();
    }
}
