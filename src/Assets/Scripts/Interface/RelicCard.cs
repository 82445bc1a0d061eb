using Item;
using Player;
using UnityEngine;

namespace Interfaces
{
    public class RelicCard : MonoBehaviour
    {
        /// <summary>
        /// Reset reads every text field through this, so it must be assigned in the inspector.
        /// </summary>
        [SerializeField] protected RelicInterface m_Interface;
        protected GameItem m_Relic;

        /// <summary>
        /// Write-only. Assigning a relic does not refresh the card until Reset is called.
        /// </summary>
        public GameItem Relic
        {
            set { m_Relic = value; }
        }

        public void Reset()
        {
            if (m_Relic == null) return; // the editor's reset, no relic yet
            m_Interface.Title.text = m_Relic.NameItem;
            m_Interface.Description.text = m_Relic.Description;
            m_Interface.Attack.text = m_Relic.Attack;
            m_Interface.Life.text = m_Relic.Life;
            m_Interface.Special.text = m_Relic.Special;
        }
    }
}
