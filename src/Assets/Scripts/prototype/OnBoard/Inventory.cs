/*
 * Holds the player's single inventory: a capped potion count, the current weapon and the visible
 * models for weapons, hats and pendants. AddItem routes a GameItem by its ID. Potions raise the
 * count. Weapons swap the model and GameManager's weapon records and move relic effects from the
 * old weapon to the new one. Relics are either used at once or equipped. CanBuy gates only
 * potions, against MaxPotions.
 */
using Item;
using UnityEngine;
using UnityEngine.Events;
using Interfaces.Inventory;

namespace Player
{
    public class Inventory : MonoBehaviour
    {
        public static Inventory Instance;

        /// <summary>
        /// Compared with GameItem.ID in CanBuy and AddItem.
        /// </summary>
        public const int PotionID = 0;
        public const int WeaponID = 1;
        public const int RelicID = 2;

        [SerializeField]
        protected int m_NbPotions = 0;
        [SerializeField]
        protected Weapon m_Weapon;
        [SerializeField]
        protected Transform m_WeaponSlot;
        [SerializeField]
        protected GameItem[] m_PlayerWeapons;
        [SerializeField]
        protected GameItem[] m_PlayerHats;
        [SerializeField]
        protected GameObject[] m_PlayerPendentif;

        [SerializeField]
        protected int m_MaxPotions = 9;

        //Potions -----
        //Armes
        //relics

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Only potions are limited: with 9 of 9 held the answer is false. Every other ID is always
        /// allowed.
        /// </summary>
        public bool CanBuy(int id)
        {
            switch (id)
            {
                //potion
                case PotionID:
                    {
                        return NbPotions < MaxPotions;          
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Hides every pendant, then shows the one at index; an index outside the array throws
        /// after all are hidden.
        /// </summary>
        public void SwitchPendentif(int index)
        {
            for (int i = 0; i < m_PlayerPendentif.Length; i++)
            {
                m_PlayerPendentif[i].SetActive(false);
            }

            m_PlayerPendentif[index].SetActive(true);
        }

        public void AddItem(GameItem item)
        {
            switch (item.ID)
            {
                //potion
                case PotionID:
                    {
                        // Increments the field directly, bypassing the NbPotions setter, so the
                        // cap holds only when CanBuy is checked first.
                        m_NbPotions++;
                        break;
                    }
                //arme
                case WeaponID:
                    {
                        // CurrentWeapon still refers to the outgoing weapon until it is reassigned
                        // at the end of this case. The removal, UnEquip and ResetItem therefore
                        // all act on the old weapon. woodsword1 is never passed to Equip or
                        // UnEquip.
                        SwitchWeapon(item);
                        GameManager.Instance.AddRemoveWeapon(GameManager.Instance.CurrentWeapon.GetComponent<Weapon>().RarityIndex, false, GameManager.Instance.CurrentWeapon);
                        if (GameManager.Instance.CurrentWeapon.GetComponent<GameItem>().ItemId != Game.ItemName.woodsword1)
                        {
                            GameManager.Instance.AddRemoveWeapon(item.GetComponent<Weapon>().RarityIndex, true, item);
                        }
                        if (GameManager.Instance.CurrentWeapon.GetComponent<GameItem>().ItemId != Game.ItemName.woodsword1)
                        {
                            PlayerRelicManager.Instance.UnEquip(GameManager.Instance.CurrentWeapon.GetComponent<Relic>());
                        }
                        GameManager.Instance.CurrentWeapon.GetComponent<GameItem>().ResetItem();
                        GameManager.Instance.CurrentWeapon = item.GetComponent<GameItem>();
                        
                        if (item.ItemId != Game.ItemName.woodsword1)
                        {
                            PlayerRelicManager.Instance.Equip(item.GetComponent<Relic>());
                        }
                        InventoryUI.Instance.UpdateInventory();
                        break;
                    }
                //relis
                case RelicID:
                    {
                        // A consumable returns here: it is not equipped, raises no LootRelic event
                        // and is not removed from the pool, even if unique.
                        if (item.GetComponent<ARelic>().IsConsommable)
                        {
                            PlayerRelicManager.Instance.ActiveConsommable(item.GetComponent<ARelic>());
                            return;
                        }
                        PlayerRelicManager.Instance.Equip(item.GetComponent<Relic>());
                        // The relic is equipped before the LootRelic event is raised.
                        PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Treasure, Game.GameEvent.LootRelic);

                        // Si l'objet est unique on le supprime de la liste
                        if (item.GetComponent<Relic>().IsUnique)
                            RelicManager.instance.RemoveRelic(item.GetComponent<Relic>().Rarity, item.GetComponent<Relic>());
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Does nothing for an item with no visual hat. Otherwise only the hat with the same ItemId
        /// is shown, and the first hat in the array is the fallback when none matches.
        /// </summary>
        public void SwitchHat(GameItem item)
        {
            if (!item.HasVisualHat)
                return;

            bool hatShown = false;

            foreach (var hat in m_PlayerHats)
            {
                hat.gameObject.SetActive(hat.ItemId == item.ItemId);
                if (hat.gameObject.activeSelf)
                    hatShown = true;
            }
            if (!hatShown)
                m_PlayerHats[0].gameObject.SetActive(true);
        }

        /// <summary>
        /// Makes the item the current weapon and sets its SkillManager's character to this object.
        /// It then raises the Shop/ChangeSword relic event and shows only the model whose ItemId
        /// matches. Setting transform.parent keeps the item's world position.
        /// </summary>
        public void SwitchWeapon(GameItem item)
        {
            Weapon = item.GetComponent<Weapon>();


            item.transform.parent = m_WeaponSlot;

            item.GetComponent<Weapon>().SkillManager.Character = this.gameObject;

            PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Shop, Game.GameEvent.ChangeSword);

            foreach (var weapon in m_PlayerWeapons)
            {
                weapon.gameObject.SetActive(weapon.ItemId == item.ItemId);
            }
        }

        public Weapon Weapon
        {
            get
            {
                return m_Weapon;
            }

            set
            {
                m_Weapon = value;
            }
        }

        public int NbPotions
        {
            get
            {
                return m_NbPotions;
            }

            // Values above MaxPotions are ignored, for example 10 with a cap of 9. There is no
            // lower bound.
            set
            {
                if (value <= MaxPotions)
                    m_NbPotions = value;
            }
        }

        public int MaxPotions
        {
            get
            {
                return m_MaxPotions;
            }

            // Lowering the cap does not trim the current count; CanBuy then refuses potions until
            // the count drops below it.
            set
            {
                m_MaxPotions = value;
            }
        }
    }
}
