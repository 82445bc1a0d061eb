/*
 * Tracks the relics the player has equipped and the ARelic effect components they carry, and fires
 * those effects when game events arrive. Equip records a relic once per item id, switches the hat
 * through Inventory and registers every ARelic on the relic's GameObject. ActiveRelics then
 * applies each registered effect whose CanActive accepts the scene and event to the player's data.
 * ToString produces the comma-separated id list that SaveManager stores under "Relics" and
 * RelicManager parses back. The lists are created in Start, so they are null before Start runs.
 */
using Player.Save;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class PlayerRelicManager : MonoBehaviour
    {
        /// <summary>
        /// Start replaces this with a new empty list, so anything assigned in the inspector is
        /// dropped at startup.
        /// </summary>
        [SerializeField]
        protected List<ARelic> m_RelicEffects = null;
        protected List<Relic> m_Relics = null;
        protected List<Relic> m_RelicsReward = null;

        protected PlayerData m_Player = null;
        /// <summary>
        /// Set in Awake; with several instances, the last one to wake is the one stored.
        /// </summary>
        public static PlayerRelicManager Instance = null;
        public List<ARelic> RelicEffects
        {
            get { return m_RelicEffects; }
            set { m_RelicEffects = value; }
        }

        public List<Relic> Relics
        {
            get { return m_Relics; }
            set { m_Relics = value; }
        }

        public PlayerData Player
        {
            get { return m_Player; }
        }
        private void Awake()
        {
            Instance = this;
        }
        protected void Start()
        {
            m_Player = gameObject.GetComponent<PlayerData>();
            m_RelicEffects = new List<ARelic>();
            m_Relics = new List<Relic>();
            m_RelicsReward = new List<Relic>();
        }

        public void ActiveRelics(Game.Scene scene, Game.GameEvent evt)
        {
            foreach (ARelic effect in RelicEffects)
            {
                if (effect.CanActive(scene, evt))
                {
                    effect.Active(m_Player);
                }
            }
        }

        public List<Relic> RelicReward()
        {
            return m_RelicsReward;
        }

        public void ActiveConsommable(ARelic relic)
        {
            relic.Active(m_Player);
        }

        public void Equip(Relic relic)
        {
            if (!relic.IsUnique)
                return;

            // Matches by GameItem.ItemId rather than by reference, so a fresh instance of an
            // already equipped relic is ignored.
            foreach (Relic itemRelic in m_Relics)
            {
                if (itemRelic.GetComponent<Item.GameItem>().ItemId == relic.GetComponent<Item.GameItem>().ItemId)
                {
                    return;
                }
            }

            // The hat is switched before the relic is recorded, so Inventory sees the new item
            // while m_Relics still holds only the old set.
            Inventory.Instance.SwitchHat(relic.GetComponent<Item.GameItem>());
            m_Relics.Add(relic);
            // Every ARelic component on the relic's GameObject becomes an active effect, not just
            // the first one.
            AddRelicEffects(relic.GetComponents<ARelic>());
        }

        public void UnEquip(Relic relic)
        {
            // Walks backwards so removing entry i does not shift entries still to be visited;
            // every entry with a matching item id is removed.
            for (int i = m_Relics.Count - 1; i >= 0; i--)
            {
                if (relic.GetComponent<Item.GameItem>().ItemId == m_Relics[i].GetComponent<Item.GameItem>().ItemId)
                {
                    // Effects are removed by GameObject identity. This must run before m_Relics[i]
                    // is removed, because the lambda reads that entry.
                    RelicEffects.RemoveAll(effect => effect.gameObject == m_Relics[i].gameObject);
                    m_Relics.Remove(m_Relics[i]);
                }
            }
        }
        protected void AddRelicEffects(ARelic[] effects)
        {
            foreach (ARelic effect in effects)
            {
                RelicEffects.Add(effect);
            }
        }

        /// <summary>
        /// Uses new, so it hides object.ToString and runs only through a PlayerRelicManager-typed
        /// reference. Two relics give "IdA,IdB" from their ItemId names, and no relics give an
        /// empty string.
        /// </summary>
        public new string ToString()
        {
            List<string> listString = new List<string>();
            foreach (Relic relic in Relics)
            {
                listString.Add(relic.GetComponent<Item.GameItem>().ItemId.ToString());
            }
            return string.Join(",", listString.ToArray());
        }

        /// <summary>
        /// Uses the same comma-separated ItemId format as ToString, but reads the reward list.
        /// </summary>
        public string SaveReward()
        {
            List<string> listString = new List<string>();
            foreach (Relic relic in m_RelicsReward)
            {
                listString.Add(relic.GetComponent<Item.GameItem>().ItemId.ToString());
            }
            return string.Join(",", listString.ToArray());
        }
        /// <summary>
        /// Compares by ItemId, so any instance of the same item counts as owned.
        /// </summary>
        public bool HasRelic(Item.GameItem relic)
        {
            foreach (Relic item in m_Relics)
            {
                if (item.GetComponent<Item.GameItem>().ItemId == relic.ItemId)
                    return true;
            }
            return false;
        }

    }
}
