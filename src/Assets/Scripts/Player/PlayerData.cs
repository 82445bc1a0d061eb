/*
 * Holds the player's combat and economy state as a scene singleton and keeps the HUD texts in step
 * with it. Every frame, Update recomputes current attack from the weapon's default damage, the
 * attack and PA multipliers and the passive bonus. It writes that value back as the weapon's
 * Damage and shows a ±15% range. Relics change this state mostly through the static Instance and
 * the public properties. The Life and MaxLife setters keep life within max, and the Coin setter
 * records each change as LastGain. Successful crit and dodge rolls report to MissionManager.
 */
using Ennemy;
using Fight;
using Game;
using ActionPoint;
using Interface;
using Item;
using Player;
using UnityEngine;
using UnityEngine.UI;

public class PlayerData : ACharacter
{
    [SerializeField]
    protected int m_Attack;
    [SerializeField]
    protected int m_Life;
    [SerializeField]
    protected int m_MaxLife;
    [SerializeField]
    protected Inventory m_Inventory;
    [SerializeField]
    protected bool m_IsBlind;
    protected EnnemyClass m_LastMobAttack;
    protected EnnemyClass m_LastMobHurtPlayer;
    [SerializeField]
    protected int m_Coin;
    protected int m_Ruby;
    protected int m_Diamond;
    protected int m_LastGain;

    [SerializeField]
    protected Text m_UILife;
    [SerializeField]
    protected Text m_UIAttack;
    [SerializeField]
    protected Text m_UIDiamond;
    [SerializeField]
    protected Text m_UIRuby;
    [SerializeField]
    protected Text m_UICoin;
    [SerializeField]
    protected Image m_LifeBar;
    [SerializeField]
    protected Transform m_PLayerRenderer;
    [SerializeField]
    protected GameObject m_FloatTextPosition;
    protected int m_Defense;
    [SerializeField]
    protected CompanionManager m_Companion;
    [SerializeField]
    protected GameObject m_BleedAnimation;

    private GameObject _body;
    [SerializeField]
    private int m_Esquive;
    [SerializeField]
    private int m_Crit;
    /// <summary>
    /// Attack multiplier, starting at 1 so it has no effect until a relic scales it; Update
    /// multiplies it into current attack.
    /// </summary>
    private int m_MultiplicateurAttaque = 1;
    private int m_InitAttack;
    private float m_CurrentAttack;
    private int m_PassiveAttaque;
    private int m_GoldMultiplier;
    /// <summary>
    /// PA multiplier, starting at 1; Update applies it but GetCurrentAttack does not.
    /// </summary>
    private int m_PaMultiplicateur = 1;
    private bool m_ForceChest;
    [SerializeField]
    protected GameObject m_FxCrit;
    [SerializeField]
    protected GameObject m_FxMiss;
    [SerializeField] 
    protected GameObject m_FxVengence;
    protected bool m_CantBlind;
    protected bool m_CantPrio;
    protected int m_EffectWeapon;
    [SerializeField]
    protected int m_ShopPercentPromotion;
    [SerializeField] 
    protected int m_MinLuck;
    /// <summary>
    /// Upper luck bound, initially 9; relics may lower it.
    /// </summary>
    protected int m_MaxLuck = 9;
    protected int m_DifficultyEnnemi;
    protected float m_MultiplicateurLife = 1f;
    /// <summary>
    /// Set in Awake, so it is null until this component has awoken and then holds the most recently
    /// awoken instance.
    /// </summary>
    public static PlayerData Instance;
    

    private void Awake()
    {
        Instance = this;
    }

    public float MultiplicateurLife
    {
        get => m_MultiplicateurLife;
        set => m_MultiplicateurLife = value;
    }

    public bool CantPrio
    {
        get => m_CantPrio;
        set => m_CantPrio = value;
    }
    
    public int DifficultyEnnemi
    {
        get => m_DifficultyEnnemi;
        set => m_DifficultyEnnemi = value;
    }

    public int WeaponEffect
    {
        get => m_EffectWeapon;
        set => m_EffectWeapon = value;
    }

    public int MinLuck
    {
        get => m_MinLuck;
        set => m_MinLuck = value;
    }
    
    public int MaxLuck
    {
        get => m_MaxLuck;
        set => m_MaxLuck = value;
    }

    public GameObject FxVengence
    {
        get => m_FxVengence;
        set => m_FxVengence = value;
    }

    public int ShopPercentPromotion
    {
        get => m_ShopPercentPromotion;
        set => m_ShopPercentPromotion = value;
    }

    /// <summary>
    /// Seeds the initial and current attack from the weapon of the Inventory component on the same
    /// GameObject, which it reads through GetComponent rather than m_Inventory.
    /// </summary>
    private void Start()
    {
        m_InitAttack = GetComponent<Inventory>().Weapon.DefaultDamage;
        m_CurrentAttack = m_InitAttack;
    }

    public int InitAttack
    {
        get => m_InitAttack;
        set => m_InitAttack = value;
    }
    
    public int PaMultiplicateur
    {
        get => m_PaMultiplicateur;
        set => m_PaMultiplicateur = value;
    }

    public GameObject CritFX()
    {
        return m_FxCrit;
    }
    public float CurrentAttack
    {
        get => m_CurrentAttack;
        set => m_CurrentAttack = value;
    }

    public bool ForceChest
    {
        get => m_ForceChest;
        set => m_ForceChest = value;
    }

    public int Multiplicateur
    {
        get => m_MultiplicateurAttaque;
        set => m_MultiplicateurAttaque = value;
    }

    public int GoldMultiplieur
    {
        get => m_GoldMultiplier;
        set => m_GoldMultiplier = value;
    }

    public int PassiveAttaque
    {
        get => m_PassiveAttaque;
        set => m_PassiveAttaque = value;
    }

    public int Crit
    {
        get => m_Crit;
        set => m_Crit = value;
    }

    public int Esquive
    {
        get => m_Esquive;
        set => m_Esquive = value;
    }

    /// <summary>
    /// Return true if the player can do crit damage
    /// </summary>
    public bool HasCrit()
    {
        // Rolls 0 to 99 against the player's crit plus the weapon's crit, so 10 + 5 crits on 15 of
        // the 100 values; a success reports a crit mission event.
        int random = Random.Range(0, 100);
        if (random < m_Crit+Inventory.Weapon.WeaponCritic)
        {
            MissionManager.instance.ActiveMission(GameEvent.PlayerAttack, Scene.Fight, StatID.crit);
            return true;
        }

        return false;
    }
    public bool HasEsquive()
    {
        // Uses the same 0 to 99 roll, but against m_Esquive alone; a success reports the dodge
        // mission event.
        int random = Random.Range(0, 100);
        if (random < m_Esquive)
        {
            MissionManager.instance.ActiveMission(GameEvent.MobAttack, Scene.Fight, StatID.esquive);
            return true;
        }

        return false;
    }
    

    public bool CantBlind
    {
        get => m_CantBlind;
        set => m_CantBlind = value;
    }
    
    public GameObject FxMiss()
    {
        return m_FxMiss;
    }

    protected void Update()
    {
        // Example: default damage 10, multiplier 2, PA multiplier 1 and passive 5 give 25, shown
        // as 21 - 28 because both bounds are truncated to int.
        m_CurrentAttack = m_Inventory.Weapon.DefaultDamage * m_MultiplicateurAttaque * m_PaMultiplicateur + m_PassiveAttaque;
        var min = (int) (m_CurrentAttack * 0.85f);
        var max = (int)(m_CurrentAttack * 1.15f);
        m_UIAttack.text = min + " - " + max;
        m_UILife.text = m_Life + " / " + m_MaxLife;
        // Overwritten every frame, so any direct change to Weapon.Damage lasts at most until the
        // next Update.
        m_Inventory.Weapon.Damage = (int)m_CurrentAttack;
        InterfaceManager.Instance.UpdateInterface();
    }

    /// <summary>
    /// Same formula as Update without the PA multiplier, truncated to int; for example, 10 * 2 + 5
    /// = 25 whatever PaMultiplicateur is.
    /// </summary>
    public int GetCurrentAttack()
    {
        float currentAttack = m_Inventory.Weapon.DefaultDamage * m_MultiplicateurAttaque + m_PassiveAttaque;
        return (int)currentAttack;
    }

    /// <summary>
    /// Shows the range from the weapon's stored Damage, which Update last set, rather than
    /// recomputing it.
    /// </summary>
    public void UpdatePlayerAttack()
    {
        m_UIAttack.text = ((int)(m_Inventory.Weapon.Damage * 0.85f)) + " - " + ((int)(m_Inventory.Weapon.Damage * 1.15f));
    }
    public override int Defense
    {
        get => m_Defense;
        set => m_Defense = value;
    }

    /// <summary>
    /// Only Blind is tracked; every other effect reports false here, and RemoveEffect ignores it.
    /// </summary>
    public bool IsAffected(Effect effect)
    {
        switch (effect)
        {
            case Effect.Blind: return m_IsBlind;
        }
        return false;
    }

    public void RemoveEffect(Effect effect)
    {
        switch (effect)
        {
            case Effect.Blind: m_IsBlind = false;
                break;
        }
    }

    /// <summary>
    /// Defense resetting is delegated to PAManager; m_Defense is not touched here.
    /// </summary>
    public override void ResetDefense()
    {
        PAManager.Instance.ResetDefense();
    }

    public int Diamond
    {
        get => m_Diamond;
        set => m_Diamond = value;
    }

    public int Ruby
    {
        get => m_Ruby;
        set => m_Ruby = value;
    }

    public int Coin
    {
        get => m_Coin;
        set
        {
            // The difference is taken before storing: 100 set to 130 gives LastGain 30, and
            // spending gives a negative LastGain.
            m_LastGain = value - m_Coin;
            m_Coin = value;
        }
    }

    public int LastGain => m_LastGain;

    public Inventory Inventory
    {
        get => m_Inventory;
        set => m_Inventory = value;
    }

    public override bool IsBlind
    {
        get => m_IsBlind;
        set => m_IsBlind = value;
    }

    public override int Life
    {
        get => m_Life;
        // Caps values above MaxLife only; zero or negative values are stored unchanged.
        set => m_Life = value > m_MaxLife ? m_MaxLife : value;
    }

    public Transform PlayerRenderer
    {
        get => m_PLayerRenderer;
        set => m_PLayerRenderer = value;
    }

    public override int MaxLife
    {
        get => m_MaxLife;
        set
        {
            m_MaxLife = value;
            // Lowering max pulls life down: with max 100 and life 80, setting max to 50 leaves
            // life 50. Raising max does not heal.
            if (Life > MaxLife)
                Life = MaxLife;
        }
    }

    public int Attack
    {
        get => m_Attack;
        set => m_Attack = value;
    }

    public override GameObject FloatTextPosition => m_FloatTextPosition;
    public EnnemyClass LastMobAttack
    {
        get => m_LastMobAttack;
        set => m_LastMobAttack = value;
    }

    public EnnemyClass LastMobHurtPlayer
    {
        get => m_LastMobHurtPlayer;
        set => m_LastMobHurtPlayer = value;
    }

    /// <summary>
    /// Float division, so 30 of 120 gives 25; a MaxLife of 0 yields infinity or NaN instead of
    /// throwing.
    /// </summary>
    public override float PercentLife => ((float)m_Life / m_MaxLife) * 100;

    /// <summary>
    /// Null while the companion object is inactive; GetCompanion returns the object either way, so
    /// it can be activated.
    /// </summary>
    public CompanionManager Companion => m_Companion.gameObject.activeSelf ? m_Companion : null;

    /// <summary>
    /// Always null, and assignments are discarded.
    /// </summary>
    public override Animator AnimController
    {
        get => null;
        set { }
    }

    public override GameObject Body => m_PLayerRenderer.gameObject;

    public override GameObject BleedAnimation => m_BleedAnimation;

    public GameObject GetCompanion()
    {
        return m_Companion.gameObject;
    }
}
