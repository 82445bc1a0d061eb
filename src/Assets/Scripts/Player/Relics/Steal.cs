using UnityEngine;
using Fight;
using Ennemy;

namespace Player
{
    public class Steal : ARelic
    {
        [SerializeField]
        protected bool m_IsCoin;
        [SerializeField]
        protected int m_MinCoin;
        [SerializeField]
        protected int m_MaxCoin;
        [SerializeField]
        protected int m_Percent = 10;
            
        /// <summary>
        /// On a 0 to 99 roll below m_Percent, which defaults to 10, adds m_MinCoin to m_MaxCoin
        /// coins inclusive; the +1 offsets Random.Range's exclusive int upper bound.
        /// </summary>
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (Random.Range(0, 100) < m_Percent)
            {
                player.Coin += Random.Range(m_MinCoin, m_MaxCoin + 1);
                // The feedback plays at the last attacked enemy only when one is set, but the
                // coins are added either way.
                if (PlayerData.Instance.LastMobAttack != null)
                    FeedBackManager.Instance.StealCoinFeedBack(PlayerData.Instance.LastMobAttack.EffectPosition);
            }
        }
    }
}
