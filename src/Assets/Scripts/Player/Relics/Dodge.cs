/*
 * On a 0 to 99 roll below m_Percent, shows a Dodge floating text on the player and blinds the last
 * enemy that hurt the player.
 */
using UnityEngine;

namespace Player
{
    public class Dodge : ARelic
    {
        [SerializeField]
        protected int m_Percent;

        public override void Active(PlayerData player)
        {
            if (Random.Range(0, 100) < m_Percent)
            {
                // Only a successful roll marks a single-use relic as used, so failed rolls leave
                // it available.
                CheckSingleUse();
                print("Dodge relic");
                Fight.FightManager.Instance.BattleText.ShowFloatingText(player.gameObject.GetComponent<ACharacter>(), Game.WordingManager.Instance.GetWord(Game.WordingId.Dodge), Game.AttackType.Blocked);
                // LastMobHurtPlayer must be set before activation, because it is dereferenced
                // without a check.
                player.LastMobHurtPlayer.IsBlind = true;
            }
        }
    }
}
