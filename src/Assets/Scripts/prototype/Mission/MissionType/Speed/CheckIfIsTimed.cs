/*
 * Succeeds if checked while Timer still reports time above zero, then stops the timer. A check at
 * zero or below does nothing, and success is final.
 */
using UnityEngine;

public class CheckIfIsTimed : AMission {

    public override void CheckMission()
    {
        if (Succes)
        {
            return;
        }

        if (Timer.instance.GetTime() > 0)
        {

            Succes = true;
            SaveMissionData();
            Interface.InterfaceManager.Instance.WinMission(MissionName);
            Timer.instance.StopTime();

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
