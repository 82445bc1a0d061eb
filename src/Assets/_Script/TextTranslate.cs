/*
 * Fills a UI Text with a wording entry once the wording manager is ready. The component destroys
 * itself when the Text is missing or once it has been filled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TextTranslate : MonoBehaviour
    {
        [SerializeField]
        protected WordingId m_Id;

        protected Text m_Text;

        protected void Start()
        {
            m_Text = GetComponent<Text>();

            if (m_Text == null)
            {
                Destroy(this);
            }
        }

        protected void Update()
        {
            // Polls every frame until the wording is loaded; the text is set once, then the
            // component removes itself.
            if (!WordingManager.Instance.IsReady || m_Text == null)
            {
                return;
            }

            m_Text.text = WordingManager.Instance.GetWord(m_Id);
            Destroy(this);
        }
    }
}
