/*
 * Fills the shop each time it opens. ActiveShop shows the panel, builds one item per position,
 * then after 0.1 seconds fires shop-entry relics and refreshes the shop UI. Position 0 always gets
 * the potion, position 1 gets a weapon chosen by luck tier, and every later position gets a relic
 * whose rarity is rolled from GameManager luck. Each instance is parented to its position,
 * discounted by the player's shop promotion percent when there is one, and registered with
 * InterfaceShop.
 */
using System.Collections.Generic;
using UnityEngine;
using Player;
using Game;

namespace Item
{
    public class ShopManager : MonoBehaviour
    {
        /// <summary>
        /// Order matters here: index 0 is the potion slot and index 1 the weapon slot.
        /// </summary>
        [SerializeField] protected GameObject[] m_Positions;
        [SerializeField] protected GameObject m_ShopPanel;
        [SerializeField] protected float m_Promotion;
        [SerializeField] protected GameObject m_Potion;
        int m_NbWeapon;
        [SerializeField] protected InterfaceShop m_UiInterface;
        public void ActiveShop()
        {
            m_ShopPanel.SetActive(true);
            GenerateItems();
            Invoke("ShopOpened", 0.1f);
        }
        protected void GenerateItems()
        {
            // The previous list is cleared first so reopening the shop does not stack old entries.
            InterfaceShop.Instance.ClearListItem();
            // Holds only the first relic drawn; each later relic slot redraws until it differs
            // from that one relic, and is compared with nothing else.
            List<GameItem> OldRelics = new List<GameItem>();

            for (int i = 0; i < m_Positions.Length; i++)
            {
                GameObject gameItem;
                Rarity rarity = Rarity.Common;
                if (i == 0)
                {
                    gameItem = m_Potion;
                }
                else if (i == 1)
                {
                    // Luck 9 gives weapon 2, luck 5 to 8 gives weapon 1, and any lower luck gives
                    // weapon 0.
                    if (GameManager.Instance.Luck == 9)
                    {
                        gameItem = GameManager.Instance.GetWeapon(2).gameObject;
                    }
                    else if (GameManager.Instance.Luck > 4)
                    {
                        gameItem = GameManager.Instance.GetWeapon(1).gameObject;
                    }
                    else
                    {
                        gameItem = GameManager.Instance.GetWeapon(0).gameObject;
                    }
                }
                else
                {
                    if (GameManager.Instance.Luck == 9)
                    {
                        // At luck 9, a roll below 60 in the range 0 to 99 gives a Boss relic (60
                        // percent); otherwise the relic is Rare.
                        int ProbaBonus = Random.Range(0, 100);
                        if (ProbaBonus < 60)
                        {
                            rarity = Rarity.Boss;
                        }
                        else
                        {
                            rarity = Rarity.Rare;
                        }
                        gameItem = RelicManager.instance.GetRelic(rarity).gameObject;
                        if (OldRelics.Count == 0)
                        {
                            OldRelics.Add(gameItem.GetComponent<GameItem>());
                        }
                        else
                        {
                            do
                            {
                                gameItem = RelicManager.instance.GetRelic(rarity).gameObject;
                            } while (gameItem.GetComponent<GameItem>() == OldRelics[0]);
                        }
                    }
                    else if (GameManager.Instance.Luck > 2)
                    {
                        // Luck 3 to 5 gives Rare 30 percent of the time and luck 6 to 8 gives it
                        // 60 percent; any other value stays Common. E.g. luck 7 with a roll of 45
                        // yields Rare.
                        int ProbaBonus = Random.Range(0, 100);
                        if (GameManager.Instance.Luck > 2 && GameManager.Instance.Luck < 6)
                        {
                            if (ProbaBonus < 30)
                            {
                                rarity = Rarity.Rare;
                            }
                        }
                        else if (GameManager.Instance.Luck > 5 && GameManager.Instance.Luck < 9)
                        {
                            if (ProbaBonus < 60)
                            {
                                rarity = Rarity.Rare;
                            }
                        }
                        else
                        {
                            rarity = Rarity.Common;
                        }
                        gameItem = RelicManager.instance.GetRelic(rarity).gameObject;
                        if (OldRelics.Count == 0)
                        {
                            OldRelics.Add(gameItem.GetComponent<GameItem>());
                        }
                        else
                        {
                            do
                            {
                                gameItem = RelicManager.instance.GetRelic(rarity).gameObject;
                            }
                            while (gameItem.GetComponent<GameItem>() == OldRelics[0]);
                        }
                    }
                    else
                    {
                        // Luck 2 or lower always draws a Common relic.
                        gameItem = RelicManager.instance.GetRelic(Rarity.Common).gameObject;
                        if (OldRelics.Count == 0)
                        {
                            OldRelics.Add(gameItem.GetComponent<GameItem>());
                        }
                        else
                        {
                            do
                            {
                                gameItem = RelicManager.instance.GetRelic(Rarity.Common).gameObject;
                            }
                            while (gameItem.GetComponent<GameItem>() == OldRelics[0]);
                        }
                    }
                }
                // Instantiate runs Awake at once but Start only later, so the per-level surcharge
                // is added after the discount below and ResetItem would restore the undiscounted
                // price.
                GameObject item = Instantiate(gameItem, m_Positions[i].transform.position, Quaternion.identity, m_Positions[i].transform);
                // The discount uses integer math: a price of 75 at 20 percent loses 15 and becomes
                // 60, while a price of 7 at 10 percent loses 0.
                if (PlayerData.Instance.ShopPercentPromotion > 0)
                {
                    m_Promotion = PlayerData.Instance.ShopPercentPromotion;
                    int promotion = item.GetComponent<GameItem>().Price * PlayerData.Instance.ShopPercentPromotion / 100; //calculate the promotion
                    item.GetComponent<GameItem>().Price -= promotion; //update the price in function of the promotion 
                    item.GetComponent<GameItem>().Promotion = true;
                }
                InterfaceShop.Instance.AddItem(item.GetComponent<GameItem>());
            }
        }
        protected GameObject GetItem()
        {
            return null;
        }
        /// <summary>
        /// Called through Invoke from ActiveShop, so it runs after the new items exist; it selects
        /// the first entry and sets the UI text.
        /// </summary>
        protected void ShopOpened()
        {
            PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Shop, GameEvent.Enter);
            InterfaceShop.Instance.SwitchObject(0);
            InterfaceShop.Instance.SetUIText();
        }
    }
}
