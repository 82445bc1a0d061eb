/*
 * Drives the main menu's sound options and save reset. Start loads the music and effects settings
 * from PlayerPrefs into AppData and the two switches. The toggles flip those flags, and StartGame
 * stores them before the loading animation. CheckSounds is the single place that turns the flags
 * into mixer volumes and writes them back to PlayerPrefs, so every change passes through it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Interfaces.Menu;
using Game;
using System;

namespace Menu
{
    [System.Serializable]
    public class MainMenu : MonoBehaviour
    {
        [SerializeField]
        protected Animator m_OptionAnimator;
        [SerializeField]
        protected Animator m_LoadingAnimator;
        [SerializeField]
        protected Switch m_SoundSwitch;
        [SerializeField]
        protected Switch m_SoundFxSwitch;
        [SerializeField]
        private Animator m_AnimatorConfirm;
        [SerializeField]
        protected AudioMixer m_audioMix;

        protected bool m_IsOption;

        public void Awake()
        {
        }

        public void Start()
        {
            // A missing key defaults to on. A stored 1 means on, and any other value means off.
            if (PlayerPrefs.HasKey("Sound"))
            {
                bool isSound = PlayerPrefs.GetInt("Sound") == 1;
                AppData.Instance.IsSound = isSound;
                m_SoundSwitch.IsActive = isSound;
            }
            else
            {
                AppData.Instance.IsSound = true;
                m_SoundSwitch.IsActive = true;
            }


            if (PlayerPrefs.HasKey("FxSound"))
            {
                bool isFxSound = PlayerPrefs.GetInt("FxSound") == 1;
                AppData.Instance.IsFxSound = isFxSound;
                m_SoundFxSwitch.IsActive = isFxSound;
            }
            else
            {
                AppData.Instance.IsFxSound = true;
                m_SoundFxSwitch.IsActive = true;
            }

            CheckSounds();
        }

        public void StartGame()
        {
            // Saves both settings before the loading animation starts.
            PlayerPrefs.SetInt("Sound", AppData.Instance.IsSound ? 1 : 0);
            PlayerPrefs.SetInt("FxSound", AppData.Instance.IsFxSound ? 1 : 0);
            m_LoadingAnimator.SetTrigger("loading");
        }



        public void ActiveOptions()
        {
            // Each call flips the flag and fires "on" or "off" to match.
            m_IsOption = !m_IsOption;
            m_OptionAnimator.SetTrigger(m_IsOption ? "on" : "off");
        }

        public void CheckSounds()
        {
            // On sets -11 and off sets -80, for the "fight" and "map" groups here and the "fx"
            // group below.
            if (AppData.Instance.IsSound)
            {
                PlayerPrefs.SetInt("Sound", 1);
                m_audioMix.SetFloat("fight",-11f);
                m_audioMix.SetFloat("map", -11f);
            }
            else
            {
                PlayerPrefs.SetInt("Sound", 0);
                m_audioMix.SetFloat("fight", -80f);
                m_audioMix.SetFloat("map", -80f);
            }

            if (AppData.Instance.IsFxSound)
            {
                PlayerPrefs.SetInt("FxSound", 1);
                m_audioMix.SetFloat("fx", -11f);
            }
            else
            {
                PlayerPrefs.SetInt("FxSound", 0);
                m_audioMix.SetFloat("fx", -80f);
            }
        }

        public void ActivateSound()
        {
            AppData.Instance.IsSound = !AppData.Instance.IsSound;
            CheckSounds();
        }

        public void ActivateFxSound()
        {
            AppData.Instance.IsFxSound = !AppData.Instance.IsFxSound;
            CheckSounds();
        }

        public void EnableGameObject(GameObject go)
        {
            go.SetActive(true);
        }

        public void DisableGameObject(GameObject go)
        {
            go.SetActive(false);
        }

        public void ReviewIntro()
        {
            PlayerPrefs.DeleteKey("intro");
        }

        public void ResetSave()
        {
            // "Continu" 0 makes GameManager start a new run. Deleting "Tutorial" lets
            // GameManager.Awake recreate it as 0, so the tutorial shows again. File.Delete raises
            // no error when the mission file does not exist.
            PlayerPrefs.SetInt("Continu", 0);  
            PlayerPrefs.DeleteKey("Relics");
            PlayerPrefs.DeleteKey("Tutorial");
            PlayerPrefs.DeleteKey("intro");

            File.Delete(Application.persistentDataPath + "/Mission.dat");

        }

        public void PlayAnimConfirm(string trigger)
        {
            m_AnimatorConfirm.SetTrigger(trigger);
        }

    }
}
