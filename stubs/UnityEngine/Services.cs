// Stand-in for Unity packages: Cinemachine (values kept, no camera), the ad service (answers Finished at once), Playables.
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public class CinemachineComponentBase { }

    [Serializable]
    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain, m_FrequencyGain;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority = 10;
        [SerializeField] CinemachineBasicMultiChannelPerlin m_Noise = new CinemachineBasicMultiChannelPerlin();
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => m_Noise as T;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // A plain stand-in for the ad service: the ad "plays" and the callback gets Finished at once.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            try { showOptions?.resultCallback?.Invoke(ShowResult.Finished); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour { }
}
