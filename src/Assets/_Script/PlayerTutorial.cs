/*
 * Holds one flag, the player's first-fight state, with a public accessor.
 */
using UnityEngine;

namespace Game
{
    public class PlayerTutorial : MonoBehaviour
    {
        protected bool m_HasDoneFirstFight = false;



        public bool HasDoneFirstFight { get => m_HasDoneFirstFight; set => m_HasDoneFirstFight = value; }
    }
}
