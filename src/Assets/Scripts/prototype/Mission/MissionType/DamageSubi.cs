/*
 * Adds StatManager's Dammage to ValueMission on each check and succeeds once the total reaches
 * InitValue. For example, InitValue 100 with 40, 40 and 30 gives 40, 80, then 110 and success.
 * IsUniq stops it after one check that does not win.
 */
using UnityEngine;

public class DamageSubi : AMission {

    [SerializeField]
    private bool IsUniq;

    private bool cantActive = false;

    public override void CheckMission()
    {
        if (cantActive)
        {
            return;
        }

        if (Succes)
        {
            return;
        }

        ValueMission+=StatManager.instance.Dammage;

        if (ValueMission >= InitValue)
        {
            Succes = true;
            SaveMissionData();
            Interface.InterfaceManager.Instance.WinMission(MissionName);
        }
        else
        {
            SaveMissionData();
            if (IsUniq)
            {
                cantActive = true;
            }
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
