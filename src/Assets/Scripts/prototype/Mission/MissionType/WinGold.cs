/*
 * Succeeds the first time a check finds PlayerData's coin total at or above InitValue. It compares
 * the current total, so coins held before the mission count too.
 */
using UnityEngine;

public class WinGold : AMission {

    public override void CheckMission()
    {
        if (Succes)
        {
            return;
        }

        if (PlayerData.Instance.Coin >= InitValue)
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
