using UnityEngine;

namespace Player
{
    /// <summary>
    /// Sets the player's ForceChest flag; this relic never resets it.
    /// </summary>
    public class Boussole : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.ForceChest = true;
        }
    }
}
