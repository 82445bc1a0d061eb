using UnityEngine;

namespace Player
{
    public class ReliqueBersek : ARelic
    {
        
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            int multi = PlayerData.Instance.Multiplicateur;
            PlayerData.Instance.Multiplicateur = multi * 2;
            if (!PlayerPrefs.HasKey("Berserk"))
            {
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
