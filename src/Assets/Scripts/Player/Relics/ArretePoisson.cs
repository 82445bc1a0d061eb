/*
 * Trades life for attack. It halves either current life or, when m_MaxLife is set, max life, which
 * also caps current life. Then it adds m_PassiveAttack to the passive bonus. Integer halving turns
 * 45 into 22.
 */
using UnityEngine;

namespace Player
{
    public class ArretePoisson : ARelic
    {
        [SerializeField] 
        private int m_PassiveAttack;
        [SerializeField] 
        private bool m_MaxLife;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (!m_MaxLife)
            {
                PlayerData.Instance.Life = PlayerData.Instance.Life / 2;
            }
            else
            {
                PlayerData.Instance.MaxLife = PlayerData.Instance.MaxLife / 2;
            }
            PlayerData.Instance.PassiveAttaque += m_PassiveAttack;
        }
    }
}
