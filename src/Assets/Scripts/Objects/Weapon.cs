/*
 * Sets a weapon's base damage on its SkillManager when the scene starts, and lets other code read
 * or change its damage and critical value and roll a chance-based skill override.
 */
using Fight;
using UnityEngine;
using UnityEngine.Playables;

namespace Item
{
    public class Weapon : MonoBehaviour
    {
        [Header("Proprieté de l'arme")]
        [SerializeField] protected SkillManager m_skillWeapon;
        [SerializeField] protected Game.WeaponId m_WeaponId;
        [SerializeField] protected int m_DefaultAttack;
        [SerializeField] protected int m_AttackPerLevel;
        [SerializeField] protected int m_Critical;
        protected int m_DefaultDamage;

        [SerializeField] protected int m_RarityIndex;

        [SerializeField] private int m_PourcentageEffet;
        [SerializeField] private string m_EffetName = string.Empty;

        // Start is called before the first frame update
        protected void Start()
        {
            // Damage grows with the drop-table index: base 10 with 3 per level at index 2 gives
            // 16. Both Damage and InitDamage get this value, so DefaultDamage keeps the start
            // value after Damage changes.
            int damage = m_DefaultAttack + (m_AttackPerLevel * GameManager.Instance.CurrentIndexDropTable);
            m_skillWeapon.Damage = damage;
            m_skillWeapon.InitDamage = damage;
        }

        public int RarityIndex => m_RarityIndex;

        public int DefaultDamage => m_skillWeapon.InitDamage;

        public int WeaponCritic
        {
            get => m_Critical;
            set => m_Critical = value;
        }

        public int Damage
        {
            get => m_skillWeapon.Damage;
            set => m_skillWeapon.Damage = value;
        }

        public SkillManager SkillManager => m_skillWeapon;

        public Game.WeaponId WeaponId => m_WeaponId;

        public void CheckEffect()
        {
            // Range(0, 100) returns 0 to 99, so the chance is m_PourcentageEffet plus
            // PlayerData.WeaponEffect percent. For example, 15 plus 10 triggers when rnd is below
            // 25, and a total of 100 or more always triggers. ResetEffect clears the override.
            int rnd = Random.Range(0, 100);
            if (rnd < m_PourcentageEffet + PlayerData.Instance.WeaponEffect)
            {
                m_skillWeapon.OverrideSkill = m_EffetName;
            }
        }

        public void ResetEffect()
        {
            m_skillWeapon.OverrideSkill = string.Empty;
        }
    }
}
