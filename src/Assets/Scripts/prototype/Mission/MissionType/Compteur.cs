/*
 * Counter mission: each CheckMission adds one to ValueMission and succeeds when the value reaches
 * InitValue, saving after every change. With IsUniq, the first check that does not win blocks
 * counting until the component is rebuilt, as cantActive is not saved.
 */
using UnityEngine;

[System.Serializable]
public class Compteur : AMission {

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

        ValueMission++;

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

    /// <summary>
    /// Only the first call saves the initial data.
    /// </summary>
    public override void InitMission()
    {
        if (!IsInit)
        {
            SaveMissionData();

            IsInit = true;
        }
    }

}
