/*
 * Plays the "notify" trigger on a button's Animator, reached through the Instance set in Awake.
 */
using UnityEngine;

namespace Interfaces
{
    public class ListRelicButton : MonoBehaviour
    {
        [SerializeField] protected Animator m_Animator;

        public static ListRelicButton Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void TriggerAnimation()
        {
            m_Animator.SetTrigger("notify");
        }
    }
}
