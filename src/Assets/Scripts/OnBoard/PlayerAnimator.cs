/*
 * Exposes one Animator through a static Instance so other code can fire triggers and set bools by
 * parameter name. Awake assigns Instance, so the last copy to wake replaces any earlier one.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour {

    [SerializeField]
    protected Animator m_Animator;

    public static PlayerAnimator Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void AnimationTrigger(string animName)
    {
        m_Animator.SetTrigger(animName);
    }

    public void AnimationBool(string animName, bool state)
    {
        m_Animator.SetBool(animName, state);
    }

    public Animator Animator
    {
        get
        {
            return m_Animator;
        }
    }
}
