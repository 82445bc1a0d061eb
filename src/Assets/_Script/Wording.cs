/*
 * Serializable data shapes for dialogue, word and item-text JSON. Each root type wraps its array
 * in a field named result. Dialogues group Dialogue entries by type, and each Dialogue carries an
 * id, seen and unique flags, and its message lines. Word pairs an id with a value, and ItemWording
 * holds an item's text fields.
 */
using UnityEngine;


[System.Serializable]
public class Dialogue
{
    public string Id;
    public bool isAlreadySeen;
    public bool isUnique;
    public string[] Messages;
}

[System.Serializable]
public class Dialogues
{
    public string Type;
    public Dialogue[] ListDialogues;
}

[System.Serializable]
public class JsonDialogue
{
    public Dialogues[] result;
}



namespace Wording
{
    [System.Serializable]
    public class JsonGlobal
    {
        public Word[] result;
    }

    [System.Serializable]
    public class Word
    {
        public string Id;
        public string Value;
    }

    [System.Serializable]
    public class ItemWording
    {
        public string Id;
        public string Name;
        public string Description;
        public string Story;
        public string Attack;
        public string Life;
        public string Special;
    }

    [System.Serializable]
    public class JsonItem
    {
        public ItemWording[] result;
    }
}
