/*
 * Abstract MonoBehaviour base that declares, without implementing, the life, defence, blindness
 * and visual hooks a character exposes. Each subclass supplies all the storage and logic behind
 * them.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Player
{
    public abstract class ACharacter : MonoBehaviour, ICharacter
    {

        /****
         * GETTER SETTER
         ****/
        public abstract int Life { get; set; }
        public abstract float PercentLife { get; }
        public abstract int MaxLife { get; set; }
        public abstract bool IsBlind { get; set; }
        public abstract int Defense { get; set; }
        public abstract GameObject FloatTextPosition { get; }
        public abstract void ResetDefense();
        public abstract Animator AnimController { get; set; }
        public abstract GameObject Body { get; }
        public abstract GameObject BleedAnimation { get; }

    }
}
