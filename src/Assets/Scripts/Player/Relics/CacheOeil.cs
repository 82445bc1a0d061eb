using UnityEngine;

namespace Player
{
    /// <summary>
    /// Sets the player's CantBlind flag; this relic never resets it.
    /// </summary>
    public class CacheOeil : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.CantBlind = true;
        }
    }
}
