/*
 * Lists relic names, one per line, in the panel's text. In normal mode they come from the player's
 * relics; in replay mode they come from an array set from outside. ShowInventory always leaves
 * replay mode. Setting ReplayRelics refreshes the list at once, but setting IsReplayMode does not,
 * so set the mode first.
 */
using System.Collections.Generic;
using System.Linq;
using Item;
using Player;
using UnityEngine;
using UnityEngine.UI;

namespace Interfaces.Inventory
{
    public class InventoryUI : MonoBehaviour
    {
        [SerializeField] protected GameObject m_Panel;
        [SerializeField] protected Text m_List; // relic names, one a line
        protected bool m_IsReplayMode;
        protected Relic[] m_ReplayRelics;

        public static InventoryUI Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowInventory()
        {
            m_IsReplayMode = false;
            m_Panel.SetActive(true);
            UpdateInventory();
        }

        public void UpdateInventory()
        {
            // In replay mode with no array set, Select gets null and throws ArgumentNullException.
            IEnumerable<Relic> relics = m_IsReplayMode ? m_ReplayRelics : PlayerRelicManager.Instance.Relics;
            // Each name comes from the relic's GameItem component.
            m_List.text = string.Join("\n", relics.Select(relic => relic.GetComponent<GameItem>().NameItem));
        }

        public bool IsReplayMode
        {
            set { m_IsReplayMode = value; }
        }

        public Relic[] ReplayRelics
        {
            set
            {
                m_ReplayRelics = value;
                UpdateInventory();
            }
        }
    }
}
