/*
 * Adds 20 to the gold multiplier, sets max luck to 8 in place of PlayerData's initial 9, and shows
 * pendant 1.
 */
using UnityEngine;

namespace Player
{
    public class CollierMickey : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.GoldMultiplieur += 20;
            PlayerData.Instance.MaxLuck = 8;
            PlayerData.Instance.Inventory.SwitchPendentif(1);
        }
    }
}
