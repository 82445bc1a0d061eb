/*
 * Equips the weapon item this relic is attached to, unless it is already GameManager's current
 * weapon. It switches the inventory weapon and calls AddRemoveWeapon with false for the weapon
 * GameManager still lists as current, unless that weapon is woodsword1. It then calls
 * AddRemoveWeapon with true for this item, unequips the previous weapon's relic and resets that
 * item.
 */
using UnityEngine;
using Item;

namespace Player
{
    public class ReliqueSaveWeapon : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            if (GameManager.Instance.CurrentWeapon == GetComponent<GameItem>()) return;

            Inventory.Instance.SwitchWeapon(GetComponent<GameItem>());
            if (GameManager.Instance.CurrentWeapon.ItemId != Game.ItemName.woodsword1)
            {
                GameManager.Instance.AddRemoveWeapon(GameManager.Instance.CurrentWeapon.GetComponent<Weapon>().RarityIndex,false,GameManager.Instance.CurrentWeapon);
            }
            GameManager.Instance.AddRemoveWeapon(GetComponent<GameItem>().GetComponent<Weapon>().RarityIndex,true,GetComponent<GameItem>());
            PlayerRelicManager.Instance.UnEquip(GameManager.Instance.CurrentWeapon.GetComponent<Relic>());
            GameManager.Instance.CurrentWeapon.GetComponent<GameItem>().ResetItem();
            // Assigned last because the steps above still read CurrentWeapon as the previous
            // weapon.
            GameManager.Instance.CurrentWeapon = GetComponent<GameItem>();
        }
    }
}
