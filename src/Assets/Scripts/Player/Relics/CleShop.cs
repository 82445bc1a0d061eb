using UnityEngine;

namespace Player
{
    /// <summary>
    /// Restores the player to full life by setting Life to MaxLife.
    /// </summary>
    public class CleShop : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.Life = PlayerData.Instance.MaxLife;
        }
    }
}
