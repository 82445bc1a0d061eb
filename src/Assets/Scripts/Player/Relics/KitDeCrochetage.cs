using UnityEngine;

namespace Player
{
    /// <summary>
    /// Adds ValueGold to the player's gold multiplier, stacking with other gold relics.
    /// </summary>
    public class KitDeCrochetage : ARelic
    {
        [SerializeField] 
        private int ValueGold;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.GoldMultiplieur += ValueGold;
        }
    }
}
