/*
 * Holds the catalogue of relic prefabs, split into rarity pools and indexed by item id, and
 * restores saved relics. OnValidate rebuilds the pools and the full list from prefabs under the
 * Resources relic folders. Awake then indexes that list by ItemId into the dictionary. GetRelic
 * draws randomly from a pool, and RemoveRelic takes an item out of a pool so it cannot be drawn
 * again. LoadRelic and ShowReplayRelics parse the "Relics" PlayerPrefs string, instantiate each
 * prefab, and either equip the copies through PlayerRelicManager or hand them to InventoryUI in
 * replay mode.
 */
using Interfaces.Inventory;
using Player;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public class RelicManager : MonoBehaviour
    {
        [SerializeField]
        protected List<Relic> m_Relics;
        [SerializeField]
        protected List<Relic> m_CommonRelic;
        [SerializeField]
        protected List<Relic> m_RareRelic;
        [SerializeField]
        protected List<Relic> m_BossRelic;
        [SerializeField]
        protected List<Relic> m_ShopRelic;
        [SerializeField]
        protected List<Relic> m_RewardRelic;
        /// <summary>
        /// Unity does not serialize Dictionary fields, so this is rebuilt from m_Relics in Awake
        /// and OnValidate.
        /// </summary>
        [SerializeField]
        protected Dictionary<Game.ItemName, Relic> m_RelicDictionnary;

        public static RelicManager instance;

        protected void Awake()
        {
            // Destroys the previous component (not its GameObject) before this one takes the
            // static slot.
            if (instance != null)
                Destroy(instance);

            instance = this;
            m_RelicDictionnary = new Dictionary<Game.ItemName, Relic>();
            foreach (Relic relic in m_Relics)
            {
                // Dictionary.Add throws on a repeated key, so each prefab in m_Relics needs a
                // distinct ItemId.
                m_RelicDictionnary.Add(relic.GetComponent<Item.GameItem>().ItemId, relic);
            }
        }

        public Relic GetRelic(Game.Rarity rarity)
        {
            List<Relic> relics = GetListByRarity(rarity);
            // The integer Random.Range excludes its upper bound, giving an index from 0 to
            // Count-1. An empty pool gives Range(0,0)=0, and indexing then throws.
            return relics[UnityEngine.Random.Range(0, relics.Count)];
        }

        /// <summary>
        /// Matches on ItemId so an instantiated copy removes its prefab from the pool. It removes
        /// only the first match and then returns.
        /// </summary>
        public void RemoveRelic(Game.Rarity rarity, Relic RelicToRemove)
        {
            for (int i = 0; i < GetListByRarity(rarity).Count; i++)
            {
                if (GetListByRarity(rarity)[i].GetComponent<Item.GameItem>().ItemId == RelicToRemove.GetComponent<Item.GameItem>().ItemId)
                {
                    GetListByRarity(rarity).Remove(GetListByRarity(rarity)[i]);
                    return;
                }
            }
        }


        /// <summary>
        /// Any rarity not listed here returns null, and callers that use the result directly will
        /// throw.
        /// </summary>
        private List<Relic> GetListByRarity(Game.Rarity rarity)
        {
            switch (rarity)
            {
                case Game.Rarity.Common:
                    return m_CommonRelic;
                case Game.Rarity.Shop:
                    return m_ShopRelic;
                case Game.Rarity.Rare:
                    return m_RareRelic;
                case Game.Rarity.Boss:
                    return m_BossRelic;
                case Game.Rarity.Reward:
                    return m_RewardRelic;
                default:
                    return null;
            }
        }

        public Relic GetRelicById(Game.ItemName id)
        {
            // The dictionary indexer throws KeyNotFoundException for an id that was never
            // registered in Awake.
            return m_RelicDictionnary[id];
        }

        public void ShowReplayRelics()
        {
            // Reads the string written by SaveManager.SaveData from PlayerRelicManager.ToString.
            // Every comma-separated piece must be a Game.ItemName name, or Enum.Parse throws.
            string[] gotRelicsID = PlayerPrefs.GetString("Relics").Split(',');

            List<Relic> tmpRelics = new List<Relic>();
            List<GameObject> relicObjects = new List<GameObject>();
            foreach (string id in gotRelicsID)
            {
                Game.ItemName itemId = ((Game.ItemName)System.Enum.Parse(typeof(Game.ItemName), id));
                // Instantiates a fresh copy at the origin so the catalogue prefab itself is never
                // equipped or destroyed.
                GameObject rlc = Instantiate(GetRelicById(itemId).gameObject, Vector3.zero, Quaternion.identity);

                relicObjects.Add(rlc);
                tmpRelics.Add(rlc.GetComponent<Relic>());
            }


            // Relique recu dans le jeu remove des relique disponible pour le joueur
            if (MissionManager.instance.RelicReward().Count > 0)
            {
                // Any saved relic whose id matches a mission reward is dropped from the list and
                // its instance destroyed, so it is not offered again.
                for (int i = 0; i < relicObjects.Count; i++)
                {
                    for (int j = 0; j < MissionManager.instance.RelicReward().Count; j++)
                    {
                        if (relicObjects[i].GetComponent<Item.GameItem>().ItemId == MissionManager.instance.RelicReward()[j].GetComponent<Item.GameItem>().ItemId)
                        {
                            tmpRelics.Remove(relicObjects[i].GetComponent<Relic>());
                            Destroy(relicObjects[i]);
                        }
                    }
                }
            }

            // Nothing left to offer, so the inventory UI is not opened.
            if (tmpRelics.Count == 0)
                return;


            // The inventory is opened first, then switched to replay mode and given the relics to
            // show.
            InventoryUI.Instance.ShowInventory();
            InventoryUI.Instance.IsReplayMode = true;
            InventoryUI.Instance.ReplayRelics = tmpRelics.ToArray();
        }

        public void LoadRelic()
        {
            string[] gotRelicsID = PlayerPrefs.GetString("Relics").Split(',');
            List<Relic> tmpRelics = new List<Relic>();
            foreach (string id in gotRelicsID)
            {
                Game.ItemName itemId = ((Game.ItemName)System.Enum.Parse(typeof(Game.ItemName), id));
                GameObject rlc = Instantiate(GetRelicById(itemId).gameObject, Vector3.zero, Quaternion.identity);
                tmpRelics.Add(rlc.GetComponent<Relic>());
            }

            // Unique relics leave their rarity pool so GetRelic cannot draw them again.
            // ActiveRelics runs over every effect equipped so far, so with three saved relics the
            // first relic's effects are offered the LootRelic event three times.
            for (int i = 0; i < tmpRelics.Count; i++)
            {
                if (tmpRelics[i].IsUnique)
                    RemoveRelic(tmpRelics[i].Rarity, tmpRelics[i]);

                PlayerRelicManager.Instance.Equip(tmpRelics[i]);
                PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Treasure, Game.GameEvent.LootRelic);
            }
        }

        /// <summary>
        /// Runs in the editor when the script loads or an inspector value changes. It clears the
        /// pools and refills them from the prefabs in the five Resources folders, overwriting any
        /// hand-made assignment.
        /// </summary>
        private void OnValidate()
        {
            m_RelicDictionnary = new Dictionary<Game.ItemName, Relic>();
            m_Relics = new List<Relic>();
            GetListByRarity(Game.Rarity.Common).Clear();
            GetListByRarity(Game.Rarity.Shop).Clear();
            GetListByRarity(Game.Rarity.Rare).Clear();
            GetListByRarity(Game.Rarity.Boss).Clear();
            GetListByRarity(Game.Rarity.Reward).Clear();

            List<GameObject> relics = new List<GameObject>();
            relics.AddRange(Resources.LoadAll<GameObject>("Prefabs/Relics/Fight").ToList());
            relics.AddRange(Resources.LoadAll<GameObject>("Prefabs/Relics/Shop").ToList());
            relics.AddRange(Resources.LoadAll<GameObject>("Prefabs/Relics/Item").ToList());
            relics.AddRange(Resources.LoadAll<GameObject>("Prefabs/Relics/Life").ToList());
            relics.AddRange(Resources.LoadAll<GameObject>("Prefabs/Relics/Reward").ToList());
            foreach (GameObject item in relics)
            {
                // Each prefab goes into the pool for its own Rarity. A prefab without a Relic
                // component, or with an unmapped rarity, throws here.
                GetListByRarity(item.GetComponent<Relic>().Rarity).Add(item.GetComponent<Relic>());
                m_Relics.Add(item.GetComponent<Relic>());
            }
        }

    }
}
