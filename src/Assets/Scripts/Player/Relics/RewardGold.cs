using UnityEngine;

namespace Player
{
    /// <summary>
    /// Adds a fixed m_Value coins, which also sets LastGain to m_Value.
    /// </summary>
    public class RewardGold : ARelic
    {
        [SerializeField] 
        private int m_Value;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.Coin += m_Value;
        }
    }
}
