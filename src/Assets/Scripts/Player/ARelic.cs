/*
 * Base for relic components: each subclass applies its effect in Active, and CanActive decides
 * whether a relic applies by matching its configured scene and game event. Single-use relics set
 * the used flag through CheckSingleUse, which makes CanActive reject them unless they are
 * consumable.
 */
using UnityEngine;
using Game;

namespace Player
{
    [System.Serializable]
    public abstract class ARelic : MonoBehaviour
    {
        [SerializeField]
        protected bool m_IsMultipleEquip;
        [SerializeField]
        protected Scene m_Screen;
        [SerializeField]
        protected GameEvent m_Event;
        [SerializeField]
        protected bool m_IsSingleUse;
        protected bool m_IsUsed;
        [SerializeField] 
        protected bool m_isConsomable;

        //active effect relic
        public abstract void Active(PlayerData player);

        protected void CheckSingleUse()
        {
            if (IsSingleUse)
            {
                m_IsUsed = true;
                Debug.Log("Isused");
            }
        }

        /// <summary>
        /// Consumable relics skip the used test. For example, a used single-use relic on the
        /// matching scene and event returns false, unless it is also consumable.
        /// </summary>
        public bool CanActive(Scene screenId, GameEvent evt)
        {
            if (m_isConsomable)
            {
                return m_Screen == screenId && m_Event == evt;
            }
            return m_Screen == screenId && m_Event == evt && !m_IsUsed;
        }

        public bool IsSingleUse => m_IsSingleUse;

        public bool IsUsed => m_IsUsed;

        public bool IsMultipleEquip => m_IsMultipleEquip;

        public bool IsConsommable => m_isConsomable;
    }

}
