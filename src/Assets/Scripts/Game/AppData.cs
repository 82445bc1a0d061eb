/*
 * Holds app-wide settings in one instance that persists across scene loads; any later copy removes
 * its own component. The language starts from the system language, French mapping to FR and
 * anything else to EN.
 */
using UnityEngine;

namespace Game
{
    public class AppData : MonoBehaviour
    {
        protected bool m_IsSound = false; 
        protected bool m_IsFxSound = false;
        protected Language m_Language;
        public static AppData Instance;

        private void Awake()
        {
            if (Instance != null)
            {
                // Destroy(this) removes only this component, not its GameObject.
                Destroy(this);
                return;
            }

            Instance = this;
            m_Language = Application.systemLanguage == SystemLanguage.French ? Language.FR : Language.EN;
            DontDestroyOnLoad(transform.gameObject);
        }

        public bool IsSound { get => m_IsSound; set => m_IsSound = value; }
        public bool IsFxSound { get => m_IsFxSound; set => m_IsFxSound = value; }
        public Language Language { get => m_Language; set => m_Language = value; }
    }

    
}
