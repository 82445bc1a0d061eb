using UnityEngine;
using Item;

namespace Player
{
    /// <summary>
    /// Cuts the price of each object tagged Item by m_Percent, rounding the discount down; a price
    /// of 99 at 10% loses 9 and becomes 90. Each object needs a GameItem.
    /// </summary>
    public class Trader : ARelic
    {
        [SerializeField] 
        protected int m_Percent;
        
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
            foreach (GameObject item in items)
            {
                item.GetComponent<GameItem>().Price -= (m_Percent * item.GetComponent<GameItem>().Price)/100;
            }
        }
    }
}
