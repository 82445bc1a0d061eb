using UnityEngine;

namespace Player
{
    /// <summary>
    /// Adds m_EsquiveValue to the dodge chance that HasEsquive rolls against out of 100.
    /// </summary>
    public class Esquive : ARelic
    {
        [SerializeField] 
        private int m_EsquiveValue;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.Esquive += m_EsquiveValue;
        }
    }
}
