/*
 * On a 0 to 99 roll at or below m_Chance, replaces the last enemy the player attacked with a new
 * m_MonsterPrefab at the same position and parent. This happens only when that enemy's life
 * exceeds the weapon skill damage.
 */
using System.Collections.Generic;
using UnityEngine;
using Ennemy;

namespace Player
{
    public class Polymorph : ARelic
    {
        [SerializeField]
        protected int m_Chance;
        [SerializeField]
        protected GameObject m_MonsterPrefab;

        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (Random.Range(0,100) <= m_Chance && player.LastMobAttack.Life > player.Inventory.Weapon.SkillManager.Damage)
            {
                print("polymorph");
                GameObject monster = GameObject.Instantiate(m_MonsterPrefab.gameObject, player.LastMobAttack.transform.position, Quaternion.identity, player.LastMobAttack.transform.parent);
                // The new enemy joins the fight list with turn 0.
                Fight.FightManager.Instance.Ennemy.Add(monster.GetComponent<EnnemyClass>());
                monster.GetComponent<EnnemyClass>().CurrentTurn = 0;
                // The old enemy leaves the list before it is destroyed, and LastMobAttack is
                // reassigned last because until then it still points at the old enemy.
                Fight.FightManager.Instance.Ennemy.Remove(player.LastMobAttack);
                GameObject.Destroy(player.LastMobAttack.gameObject);
                player.LastMobAttack = monster.GetComponent<EnnemyClass>();
            }
        }
    }
}
