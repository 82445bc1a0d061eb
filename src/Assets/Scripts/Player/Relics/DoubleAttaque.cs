/*
 * While life is at or below 30% of max, doubles the attack multiplier and shows the vengeance FX.
 * Once life rises above that, it halves the multiplier and hides the FX. m_VengeanceActive records
 * whether the doubling is applied, so repeated activations don't stack. The pendant switches to 3
 * only on the first call.
 */
using UnityEngine;

namespace Player
{
    public class DoubleAttaque : ARelic
    {
        private bool m_VengeanceActive = false;
        private bool m_PendantShown = false;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (!m_PendantShown)
            {
                PlayerData.Instance.Inventory.SwitchPendentif(3);
                m_PendantShown = true;
            }
            if (m_VengeanceActive)
            {
                // With MaxLife 100 the threshold is 30, so life 31 turns vengeance off and 30
                // turns it on; integer division makes MaxLife 95 give 28.
                if (PlayerData.Instance.Life > (PlayerData.Instance.MaxLife * 30)/(100))
                {
                    PlayerData.Instance.Multiplicateur = PlayerData.Instance.Multiplicateur / 2;
                    PlayerData.Instance.FxVengence.SetActive(false);
                    m_VengeanceActive = false;
                    return;
                }
            }

            if ((PlayerData.Instance.Life <= (PlayerData.Instance.MaxLife * 30) / 100) && !m_VengeanceActive)
            {
                PlayerData.Instance.Multiplicateur *= 2;
                PlayerData.Instance.FxVengence.SetActive(true);
                m_VengeanceActive = true;
            }
        }
    }
}
