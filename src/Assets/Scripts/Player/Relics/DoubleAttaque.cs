using UnityEngine;

namespace Player
{
    public class DoubleAttaque : ARelic
    {
        private bool isUsedF = false;
        private bool m_pendentUse = false;
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (!m_pendentUse)
            {
                PlayerData.Instance.Inventory.SwitchPendentif(3);
                m_pendentUse = true;
            }
            if (isUsedF)
            {
                if (PlayerData.Instance.Life > (PlayerData.Instance.MaxLife * 30)/(100))
                {
                    PlayerData.Instance.Multiplicateur = PlayerData.Instance.Multiplicateur / 2;
                    PlayerData.Instance.FxVengence.SetActive(false);
                    isUsedF = false;
                    return;
                }
            }

            if ((PlayerData.Instance.Life <= (PlayerData.Instance.MaxLife * 30) / 100) && !isUsedF)
            {
                int multi = PlayerData.Instance.Multiplicateur;
                PlayerData.Instance.Multiplicateur = multi * 2;
                PlayerData.Instance.FxVengence.SetActive(true);
                isUsedF = true;
            }
        }
    }
}
