/*
 * Loads the current language's texts from JSON resources into lookup tables and serves words, item
 * wordings and dialogues. Loading happens in Start, or earlier at the first lookup through
 * CheckReady. The language comes from GameManager, else AppData, else English. Every lookup uses
 * the enum value's name as its key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class WordingManager : MonoBehaviour
    {
        protected Dictionary<string, string> m_Words;
        protected Dictionary<string, Wording.ItemWording> m_Items;
        protected Dialogues[] m_Dialogues;
        protected bool m_IsReady;

        public static WordingManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            CheckReady();
        }

        // Loads on first use when a caller comes before Start
        protected void CheckReady()
        {
            // m_IsReady stays true after the first load, so a language change takes effect only
            // when Init is called directly.
            if (!m_IsReady)
            {
                Init();
            }
        }

        // Loads Resources/Wording/<language>/global, item and dialogue of the current language
        public void Init()
        {
            Language language = GameManager.Instance != null ? GameManager.Instance.Language : AppData.Instance != null ? AppData.Instance.Language : Language.EN;
            string path = "Wording/" + language + "/";
            // A duplicate Id in a file makes ToDictionary throw ArgumentException.
            m_Words = Load<Wording.JsonGlobal>(path + "global").result.ToDictionary(word => word.Id, word => word.Value);
            m_Items = Load<Wording.JsonItem>(path + "item").result.ToDictionary(item => item.Id);
            m_Dialogues = Load<JsonDialogue>(path + "dialogue").result;
            m_IsReady = true;
        }

        protected T Load<T>(string path)
        {
            // Resources.Load gives null for a missing asset, so a missing file throws
            // NullReferenceException here.
            return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(path).text);
        }

        public bool IsReady
        {
            get { return m_IsReady; }
        }

        public string GetWord(WordingId id)
        {
            CheckReady();
            // The key is the enum name, so WordingId.LuckText looks up "LuckText". An absent key
            // throws KeyNotFoundException.
            return m_Words[id.ToString()];
        }

        public Wording.ItemWording GetItemWording(ItemName id)
        {
            CheckReady();
            return m_Items[id.ToString()];
        }

        public Dialogue GetDialogue(DialogueType type, DialogueId id)
        {
            CheckReady();
            // Takes the first group whose Type matches the type's name, then the first dialogue in
            // it whose Id matches. If either is absent, First throws InvalidOperationException.
            return m_Dialogues.First(dialogues => dialogues.Type == type.ToString()).ListDialogues.First(dialogue => dialogue.Id == id.ToString());
        }
    }
}
