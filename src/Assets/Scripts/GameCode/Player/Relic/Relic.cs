/*
 * Component on each relic prefab. It holds the inspector-set rarity, uniqueness flag, sprite and
 * card flag, plus a runtime id and active flag. RelicManager sorts prefabs into pools by Rarity,
 * and PlayerRelicManager checks IsUnique before equipping.
 */
using UnityEngine;

namespace Player
{
    public class Relic : MonoBehaviour
    {
        [SerializeField]
        protected Game.Rarity m_Rarity;
        [SerializeField]
        protected bool m_IsUnique;
        [SerializeField]
        protected GameObject m_Sprite;
        [SerializeField]
        protected bool m_IsShowCard;
        /// <summary>
        /// The save record takes its id from the sibling GameItem's ItemId, not from m_Id.
        /// </summary>
        public Save.RelicSave GetJsonClass()
        {
            return new Save.RelicSave() { Id = gameObject.GetComponent<Item.GameItem>().ItemId };
        }

        protected int m_Id;
        protected bool m_IsActive;

        public bool IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        public bool IsUnique
        {
            get { return m_IsUnique; }
            set { m_IsUnique = value; }
        }
        public Game.Rarity Rarity
        {
            get { return m_Rarity; }
            set { m_Rarity = value; }
        }
        public bool IsShowCard
        {
            get { return m_IsShowCard; }
        }
    }
}
