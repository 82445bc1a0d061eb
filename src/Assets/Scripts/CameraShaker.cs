/*
 * Switches between Cinemachine virtual cameras by setting their priorities, and shakes them
 * through a noise component. Cinemachine makes the active virtual camera with the highest priority
 * the live one, so each Active method raises one camera to 1 and lowers the others to 0. The fight
 * and shop cameras form one set, and the default, enemy, pirate and follow cameras form another;
 * each method touches only its own set. ShakeCamera forwards to a CinemachineCameraShaker on three
 * cameras of the second set, which sets the Perlin noise gains for a time and then zeroes them.
 */
using UnityEngine;
using System.Collections;
using Cinemachine;
using Fight;

namespace VideoCamera
{
    public class CameraManager : MonoBehaviour
    {
        [SerializeField]
        protected GameObject    m_VirtualCamera;

        [SerializeField]
        protected GameObject    m_FightVCam;
        [SerializeField]
        protected GameObject    m_ShopVCam;

        [SerializeField]
        protected CinemachineVirtualCamera[]   m_FightCam;

        [SerializeField]
        protected CinemachineVirtualCamera    m_DefaultCamera;
        [SerializeField]
        protected CinemachineVirtualCamera    m_FollowCamera;
        [SerializeField]
        protected CinemachineVirtualCamera    m_EnemyCamera;

        [SerializeField]
        protected CinemachineVirtualCamera m_PirateCamera;

        IEnumerator m_CenterCoroutine;

        public static CameraManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void EnableCameraShake()
        {
        }

        public void ActiveFightCam()
        {
            // ActiveMapCam sets both of these to 0, so in that state neither one outranks the
            // other cameras in the scene.
            m_FightVCam.GetComponent<CinemachineVirtualCamera>().Priority = 1;
            m_ShopVCam.GetComponent<CinemachineVirtualCamera>().Priority = 0;
        }



        public void ActiveMapCam()
        {
            m_FightVCam.GetComponent<CinemachineVirtualCamera>().Priority = 0;
            m_ShopVCam.GetComponent<CinemachineVirtualCamera>().Priority = 0;
        }
        public void ActiveShopCam()
        {
            m_ShopVCam.GetComponent<CinemachineVirtualCamera>().Priority = 1;
            m_FightVCam.GetComponent<CinemachineVirtualCamera>().Priority = 0;
        }




        /// <summary>
        /// This method and ActiveEnemyCamera leave m_FollowCamera alone, so its priority stays at
        /// whatever the last call set.
        /// </summary>
        public void ActiveDefaultCamera()
        {
            m_DefaultCamera.Priority = 1;
            m_EnemyCamera.Priority = 0;
            m_PirateCamera.Priority = 0;
        }
        public void ActiveEnemyCamera()
        {
            m_DefaultCamera.Priority = 0;
            m_EnemyCamera.Priority = 1;
            m_PirateCamera.Priority = 0;
        }

        public void ActivePirateCamera()
        {
            m_DefaultCamera.Priority = 0;
            m_EnemyCamera.Priority = 0;
            m_PirateCamera.Priority = 1;
            m_FollowCamera.Priority = 0;


        }

        public void ActiveFollowCamera()
        {
            m_FollowCamera.Priority = 1;

            m_DefaultCamera.Priority = 0;
            m_EnemyCamera.Priority = 0;
            m_PirateCamera.Priority = 0;
        }



        /// <summary>
        /// m_FollowCamera is not shaken here. Each of the three cameras needs a
        /// CinemachineCameraShaker component, or GetComponent returns null.
        /// </summary>
        public void ShakeCamera(float _duration, float _magnitude, float _Frequency)
        {
            m_DefaultCamera.GetComponent<CinemachineCameraShaker>().ShakeCamera(_duration, _magnitude, _Frequency);
            m_EnemyCamera.GetComponent<CinemachineCameraShaker>().ShakeCamera(_duration, _magnitude, _Frequency);
            m_PirateCamera.GetComponent<CinemachineCameraShaker>().ShakeCamera(_duration, _magnitude, _Frequency);
        }


        float m_ChanceToHaveChest;
        float m_ChanceToHaveRelic;
        float m_RarityRelic;

    }

    // a mettre sur la virtual camera avec des posproces ou une cam speciale pour les sreen shake

    public class CinemachineCameraShaker : MonoBehaviour
    {
        protected Vector3 m_InitialPosition;
        protected Quaternion m_InitialRotation;

        [SerializeField]
        protected float m_IdleAmplitude = 0.1f;
        [SerializeField]
        protected float m_IdleFrequency = 1f;
        /// <summary>
        /// Used by the one-argument ShakeCamera overload.
        /// </summary>
        [SerializeField]
        protected float m_DefaultShakeAmplitude = 0.5f;
        [SerializeField]
        protected float m_DefaultShakeFrequency = 10f;
        protected CinemachineBasicMultiChannelPerlin m_Perlin;
        protected CinemachineVirtualCamera m_VirtualCamera;



        /// <summary>
        /// Awake takes the first CinemachineVirtualCamera found in the scene. On an enabled object
        /// Unity runs OnEnable right after Awake, and OnEnable replaces both fields with the camera
        /// on this same GameObject.
        /// </summary>
        protected virtual void Awake()
        {
            m_VirtualCamera = FindObjectOfType<CinemachineVirtualCamera>();
            m_Perlin = m_VirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        }

        protected virtual void OnEnable()
        {
            m_VirtualCamera = GetComponent<CinemachineVirtualCamera>();
            m_Perlin = m_VirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            // Zeroing the gains on enable keeps the camera still until a ShakeCamera call.
            CameraReset();
        }

        public virtual void ShakeCamera(float duration)
        {
            StartCoroutine(ShakeCameraCo(duration, m_DefaultShakeAmplitude, m_DefaultShakeFrequency));
        }

        public virtual void ShakeCamera(float duration,float amplitude, float frequency)
        {
            StartCoroutine(ShakeCameraCo(duration, amplitude, frequency));
        }

        /// <summary>
        /// Each shake sets the gains at once and zeroes them after duration seconds, and every
        /// coroutine resets on its own schedule. For example, a 2 s shake started at 0 s and a 0.5
        /// s shake started at 1 s leave no shake from 1.5 s on.
        /// </summary>
        protected virtual IEnumerator ShakeCameraCo(float duration, float amplitude, float frequency)
        {
            m_Perlin.m_AmplitudeGain = amplitude;
            m_Perlin.m_FrequencyGain = frequency;

            yield return new WaitForSeconds(duration);

            CameraReset();
        }

        public virtual void CameraReset()
        {
            m_Perlin.m_AmplitudeGain = 0;
            m_Perlin.m_FrequencyGain = 0;
        }
    }
}
