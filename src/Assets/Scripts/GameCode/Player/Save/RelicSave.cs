/*
 * Serializable save records for relics: a wrapper list and an entry holding one relic's item id,
 * as Relic.GetJsonClass builds it.
 */
using System.Collections.Generic;

namespace Player.Save
{
    [System.Serializable]
    public class RelicList
    {
        public List<RelicSave> Relics;

        public RelicList()
        {
            Relics = new List<RelicSave>();
        }
    }

    [System.Serializable]
    public class RelicSave
    {
        public Game.ItemName Id;
    }
}
