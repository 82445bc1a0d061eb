/*
 * Succeeds when a single Dammage reading is at least InitValue and the player's Life minus that
 * damage stays above zero. For example, Life 50, Dammage 30 and InitValue 25 succeed. Nothing is
 * accumulated between checks.
 */
using UnityEngine;

public class DamageSubiWDie : AMission {

    public override void CheckMission()
    {
        if (Succes)
        {
            return;
        }

        if (StatManager.instance.Dammage >= InitValue && PlayerData.Instance.Life - StatManager.instance.Dammage > 0)
        {
            Succes = true;
            SaveMissionData();
            Interface.InterfaceManager.Instance.WinMission(MissionName);
        }
    }

    public override void InitMission()
    {
        if (!IsInit)
        {
            SaveMissionData();
            IsInit = true;
        }
    }
}
