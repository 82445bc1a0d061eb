using System.Collections;
using Game;
using Player;
using UnityEngine;
using UnityEngine.UI;

namespace Fight
{
    public class PoolBattleFloatingText : MonoBehaviour
    {
        [SerializeField] protected Text[] m_Texts; // the pool, hidden at start
        [SerializeField] protected float m_Duration = 1f;
        protected int m_Index;

        public void ShowFloatingDamage(ACharacter character, int value, AttackType type)
        {
            // Heals get a plus sign; every other type gets a minus.
            ShowFloatingText(character, (type == AttackType.Heal ? "+" : "-") + value, type);
        }

        public void ShowFloatingText(ACharacter character, string text, AttackType type)
        {
            // Round-robin over the pool. m_Index is incremented after picking, so Hide receives
            // the incremented value.
            Text floating = m_Texts[m_Index++ % m_Texts.Length];
            floating.transform.position = character.FloatTextPosition.transform.position;
            floating.text = text;
            // Green for heal, gray for blocked, red otherwise.
            floating.color = type == AttackType.Heal ? Color.green : type == AttackType.Blocked ? Color.gray : Color.red;
            floating.gameObject.SetActive(true);
            StartCoroutine(Hide(floating, m_Index));
        }

        // Hides the text unless it has been reused since (a pool's round later).
        protected IEnumerator Hide(Text floating, int index)
        {
            yield return new WaitForSeconds(m_Duration);
            // A slot is reused after m_Index advances by the pool length. With 4 texts and a
            // captured index of 5, it hides only while m_Index is below 9.
            if (m_Index - index < m_Texts.Length)
                floating.gameObject.SetActive(false);
        }
    }
}
