/*
 * Doubles the attack multiplier on every activation. The first time across saves, tracked by the
 * Berserk PlayerPrefs key, it also halves max life and caps life at that half.
 */
using UnityEngine;

namespace Player
{
    public class ReliqueBersek : ARelic
    {
        
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.Multiplicateur *= 2;
            if (!PlayerPrefs.HasKey("Berserk"))
            {
                // Example: with MaxLife 101, life 80 drops to 50, and then max becomes 50.
                if (PlayerData.Instance.Life > PlayerData.Instance.MaxLife / 2)
                {
                    PlayerData.Instance.Life = PlayerData.Instance.MaxLife / 2;
                }
                PlayerData.Instance.MaxLife = PlayerData.Instance.MaxLife / 2;
                PlayerPrefs.SetInt("Berserk",1);
            }

            if (IsSingleUse)
            {
                m_IsUsed = true;
            }
        }
    }
}
