/*
 * A chest that can be looted only once, whether clicked with the mouse or through a UI button. The
 * first click marks it opened. With an Animator it only fires the "open" trigger; without one it
 * grants loot immediately through ActiveChest, which fires loot relics, rolls treasure for the
 * current level and refreshes the interface.
 */
using UnityEngine;

namespace Chest
{
    public class ChestClass : MonoBehaviour
    {
        protected Animator m_Animator;
        protected PlayerData m_Player;
        protected bool m_IsOpened = false;

        private void Start()
        {
            m_Player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerData>();
            m_Animator = GetComponent<Animator>();
        }
        public void OnClick()
        {
            Loot();
        }
        private void OnMouseDown()
        {
            Loot();
        }

        private void Loot()
        {
            // The flag is set before any effect runs, so repeated clicks during the opening
            // animation never loot twice.
            if(m_IsOpened == true)
            {
                return;
            }
            m_IsOpened = true;
            if(m_Animator != null)
            {
                m_Animator.SetTrigger("open");
            }
            else
            {
                ActiveChest();

            }
        }
        /// <summary>
        /// In the animated case this class never calls it itself, so it stays public for an outside
        /// caller.
        /// </summary>
        public void ActiveChest()
        {
            Player.PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Fight, Game.GameEvent.LootItem);
            Item.TreasureManager.Instance.Loot(GameManager.Instance.CurrentLevel);
            Interface.InterfaceManager.Instance.UpdateInterface();
        }
    }
}
