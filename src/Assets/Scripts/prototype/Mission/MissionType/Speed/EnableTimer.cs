/*
 * Starts Timer with InitValue unless any AMission on the same object has already succeeded, so a
 * finished timed mission does not restart the clock.
 */
using UnityEngine;

public class EnableTimer : AMission {

    public override void CheckMission()
    {
        foreach (var item in this.GetComponents<AMission>())
        {
            if(item.Succes)
            {
                return;
            }
        }

        
            Timer.instance.EnableTimer(InitValue);
        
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
