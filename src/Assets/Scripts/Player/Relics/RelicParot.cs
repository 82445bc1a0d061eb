using UnityEngine;

namespace Player
{
    /// <summary>
    /// Sets the Parrot PlayerPrefs key and activates the companion object, after which
    /// PlayerData.Companion returns non-null.
    /// </summary>
    public class RelicParot : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerPrefs.SetInt("Parrot",1);
            PlayerData.Instance.GetCompanion().SetActive(true); 
        }
    }
}
