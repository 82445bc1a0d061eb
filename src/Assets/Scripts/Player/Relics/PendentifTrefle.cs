using UnityEngine;

namespace Player
{
    /// <summary>
    /// Adds 20 to enemy difficulty and sets min luck to 4. It raises the game's luck to 4 when luck
    /// is below 5, shows pendant 2 and refreshes the fight level UI.
    /// </summary>
    public class PendentifTrefle : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            PlayerData.Instance.DifficultyEnnemi += 20;
            PlayerData.Instance.MinLuck = 4;
            
            if (GameManager.Instance.Luck < 5)
            {
                GameManager.Instance.Luck = 4;
            }
            PlayerData.Instance.Inventory.SwitchPendentif(2);
            Interface.InterfaceManager.Instance.UpdateUILevelFight();
        }
    }
}
