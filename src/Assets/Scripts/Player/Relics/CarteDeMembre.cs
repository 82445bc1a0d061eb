using UnityEngine;

namespace Player
{
    /// <summary>
    /// Adds m_Value to the shop discount percentage, so repeated activations stack additively.
    /// </summary>
    public class CarteDeMembre : ARelic
    {
        [SerializeField] 
        private int m_Value;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.ShopPercentPromotion += m_Value;
        }
    }
}
