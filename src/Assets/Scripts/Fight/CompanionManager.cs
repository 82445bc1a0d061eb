/*
 * Makes a companion attack one random enemy on a turn countdown. StartFight draws the first
 * countdown, other code can set the counter through CurrentTurn, and ActivateTurn attacks only
 * when the counter is zero or below.
 */
using Ennemy;
using UnityEngine;

namespace Fight
{
    public class CompanionManager : MonoBehaviour
    {
        [SerializeField]
        protected int m_MinTurn;

        [SerializeField]
        protected int m_MaxTurn;

        [SerializeField]
        protected Animator m_Animator;

        [SerializeField]
        protected int m_CurrentTurn;

        protected SkillManager m_SkillManager;

        protected void Start()
        {
            m_SkillManager = GetComponent<SkillManager>();
        }

        public void StartFight()
        {
            ResetTurn();
        }

        public void ActivateTurn()
        {
            if(m_CurrentTurn > 0)
            {
                return;
            }
            // The countdown is redrawn before the enemy check, so it restarts even when no enemy
            // is found.
            ResetTurn();

            var enemies = FindObjectsOfType<EnnemyClass>();
            if(enemies.Length == 0)
            {
                return;
            }
            var enemy = enemies[UnityEngine.Random.Range(0, enemies.Length)];
            enemy.GetAttacked(m_SkillManager);
            m_Animator.SetTrigger("attack");
        }

        protected void ResetTurn()
        {
            // The integer Random.Range excludes its maximum, so MinTurn 2 and MaxTurn 4 give a
            // countdown of 2 or 3.
            m_CurrentTurn = UnityEngine.Random.Range(m_MinTurn, m_MaxTurn);
        }

        public int CurrentTurn
        {
            get { return m_CurrentTurn; }
            set { m_CurrentTurn = value; }
        }

        public bool IsCurrentTurn
        {
            get { return CurrentTurn == 0;}
        }
    }
}
