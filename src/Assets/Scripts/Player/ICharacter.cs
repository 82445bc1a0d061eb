/*
 * Contract for a combatant. It covers current and maximum life with a read-only life percentage, a
 * blindness flag, a defense value with a reset method, and an object that positions floating text.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    public interface ICharacter
    {
        #region Properties
        
        int Life { get; set; }
        float PercentLife { get; }
        int MaxLife { get; set; }
        
        bool IsBlind { get; set; }

        int Defense { get; set; }
        
        GameObject FloatTextPosition { get; }
        
        #endregion
        
        
        void ResetDefense();
    }
}
