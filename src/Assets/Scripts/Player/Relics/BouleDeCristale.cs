using UnityEngine;

namespace Player
{
    /// <summary>
    /// Sets the player's CantPrio flag; this relic never clears it.
    /// </summary>
    public class BouleDeCristale : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.CantPrio = true;
        }
    }
}
