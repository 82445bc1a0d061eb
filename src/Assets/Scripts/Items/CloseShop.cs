/*
 * A button that leaves the shop: it writes the player's relic list as a string to PlayerPrefs
 * under "Relics", saves through SaveManager, then tells the shop interface to leave.
 */
using UnityEngine;
using UnityEngine.UI;
using Player;

namespace Item
{
    public class CloseShop : MonoBehaviour
    {
        [SerializeField] protected GameObject m_ShopPanel;

        protected void Start()
        {
            GetComponent<Button>().onClick.AddListener(Close);
        }
        public void Close()
        {
            PlayerPrefs.SetString("Relics", PlayerRelicManager.Instance.ToString());
            SaveManager.Instance.SaveData();
            InterfaceShop.Instance.LeaveShop();
        }
        public void DisableUI()
        {
            m_ShopPanel.SetActive(false);
        }
    }
}
