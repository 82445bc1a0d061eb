/*
 * A purchasable item holding its id, stock, price, type and flags, with its display text fetched
 * from wording data. Awake records the inspector price and quantity so ResetItem can restore them,
 * and Start adds the per-level surcharge once. Update copies stock and price into whatever Text
 * fields the shop assigned. Buy checks stock, coins and the inventory's CanBuy, then takes one
 * unit, charges the price and adds the item; LoadItem adds the item without any of those checks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Item
{
    [System.Serializable]
    public class GameItem : MonoBehaviour
    {
        [SerializeField] protected int m_Id;
        [SerializeField] protected Game.ItemName m_ItemId;
        [SerializeField] protected int m_Quantity;
        [SerializeField] protected int m_Price;
        protected int m_InitQuantity;
        protected int m_InitPrice;
        [SerializeField] protected int m_PricePerLevel;
        [SerializeField] protected int m_PercentPromotion;
        [SerializeField] protected bool m_Promotion = false;
        [SerializeField] protected Game.ItemType m_Type = Game.ItemType.Relic;
        [SerializeField] protected bool m_HasVisualHat;
        protected Game.ItemRarity m_Rarity;
        protected Text m_PriceText;
        protected Text m_QuantityText;
        protected Wording.ItemWording m_WordingData;

        private void Awake()
        {
            // This runs before Start, so the stored price excludes the per-level surcharge; e.g.
            // price 50 with 10 per level shows 60 but resets to 50.
            m_InitPrice = m_Price;
            m_InitQuantity = m_Quantity;
        }
        protected void Start()
        {
            m_Price += m_PricePerLevel;
            InitRarity();
        }
        public void ResetItem()
        {
            m_Price = m_InitPrice;
            m_Quantity = m_InitQuantity;
        }
        protected void InitRarity()
        {
        }
        protected void Update()
        {
            // Both Text references are set only through the properties; while one is null its
            // display is skipped.
            if (QuantityText != null)
            {
                QuantityText.text = m_Quantity.ToString();
            }
            if (PriceText != null)
            {
                PriceText.text = m_Price.ToString() + "g";
            }
        }
        public void Buy()
        {
            // All three conditions must hold or the call does nothing; e.g. a player with 40 coins
            // is refused an item priced 50.
            if (Quantity > 0 && PlayerData.Instance.Coin >= Price && PlayerData.Instance.Inventory.CanBuy(m_Id))
            {
                Quantity--;
                // A weapon index component, if present, is saved before the coins are taken.
                if (gameObject.GetComponent<WeaponIndexPref>() != null)
                {
                    gameObject.GetComponent<WeaponIndexPref>().SaveWeaponIndex();
                }
                PlayerData.Instance.Coin -= Price;
                PlayerData.Instance.Inventory.AddItem(this);
                Interface.InterfaceManager.Instance.UpdateInterface();
            }
        }
        public void LoadItem()
        {
            PlayerData.Instance.Inventory.AddItem(this);
        }
        public Text PriceText {
            get { return m_PriceText; }
            set { m_PriceText = value; }
        }
        public Text QuantityText {
            get { return m_QuantityText; }
            set { m_QuantityText = value; }
        }
        public int Quantity {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }
        public bool Promotion {
            get { return m_Promotion; }
            set { m_Promotion = value; }
        }
        public Game.ItemName ItemId { get { return m_ItemId; } }
        /// <summary>
        /// Each wording property asks WordingManager for m_ItemId on every read, with no caching.
        /// </summary>
        public string NameItem { get { return Game.WordingManager.Instance.GetItemWording(m_ItemId).Name; } }
        public string Description { get { return Game.WordingManager.Instance.GetItemWording(m_ItemId).Description; } }
        public string Story { get { return Game.WordingManager.Instance.GetItemWording(m_ItemId).Story; } }
        public string Attack { get
            {
                // Weapons report their skill damage as text, while other items use the wording's
                // Attack string.
                string attack = GetComponent<Weapon>() != null ? GetComponent<Weapon>().SkillManager.Damage.ToString() : Game.WordingManager.Instance.GetItemWording(m_ItemId).Attack;
                // An empty string becomes "-" so the UI never shows a blank field; Life and
                // Special follow the same rule.
                return attack.Length > 0 ? attack : "-"; ;
            }
        }
        public string Life { get {
                string life = Game.WordingManager.Instance.GetItemWording(m_ItemId).Life;
                return life.Length > 0 ? life : "-";
            }
        }
        public string Special { get {
                string special = Game.WordingManager.Instance.GetItemWording(m_ItemId).Special;
                return special.Length > 0 ? special : "-";
            }
        }
        public int Price {
            get { return m_Price; }
            set { m_Price = value; }
        }
        public int PercentPromotion
        {
            get { return m_PercentPromotion; }
            set { m_PercentPromotion = value; }
        }
        public int ID { get { return m_Id; } }
        public Game.ItemType Type { get { return m_Type; } }
        public bool HasVisualHat { get { return m_HasVisualHat; } }
        public Game.ItemRarity Rarity { get { return m_Rarity; } }
    }
}
