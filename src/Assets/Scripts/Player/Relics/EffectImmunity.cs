using UnityEngine;
using Game;

namespace Player
{
    /// <summary>
    /// Clears m_Effect from the player whenever it is present. PlayerData tracks only Blind, so
    /// other effects do nothing. This relic never marks itself used.
    /// </summary>
    public class EffectImmunity : ARelic
    {
        [SerializeField]
        protected Effect m_Effect;

        public override void Active(PlayerData player)
        {
            if (player.IsAffected(m_Effect))
            {
                player.RemoveEffect(m_Effect);
                print("Relic immunity, remove effect");
            }
        }
    }
}
