using UnityEngine;

namespace Player
{
    /// <summary>
    /// Calls FightManager.DecreaseNumberAttack once per activation, after the single-use check.
    /// </summary>
    public class TurnDelay : ARelic
    {
        
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            Fight.FightManager.Instance.DecreaseNumberAttack();
        }
    }
}
