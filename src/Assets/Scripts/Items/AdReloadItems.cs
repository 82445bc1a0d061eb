/*
 * Clicking this object plays an ad, and the ad's completion callback asks the shop manager to open
 * and restock the shop.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Item;
using Ad;

namespace Item
{
    public class AdReloadItems : MonoBehaviour
    {
        [SerializeField] protected ShopManager m_Manager;

        public void AdFinished()
        {
            m_Manager.ActiveShop();
        }
        protected void OnMouseDown()
        {
            AdManager.Instance.PlayAd(AdFinished);
        }
    }
}
