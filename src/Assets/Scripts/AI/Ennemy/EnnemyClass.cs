/*
 * Drives one enemy in the turn-based fight. On Start it randomizes its attack countdown and rolls
 * its life and damage, scaled by the current level and the enemy difficulty. Every frame it then
 * refreshes its labels and checks for death. A player click goes through OnMouseDown, which checks
 * UI blocking and fight priority, updates the action-point count and rolls misses in SuccesAttack;
 * it then applies the equipped weapon's SkillManager to this enemy at once or, for zone powers,
 * after a short delay. The fight calls CheckIfCanAttack each turn and Attack once the countdown is
 * reached, which fires this enemy's own SkillManager at the player and restarts the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fight;
using Player;
using FeedBack.Animation;
using Game;
using VideoCamera;
using ActionPoint;

namespace Ennemy
{

public class EnnemyClass : ACharacter {

    #region Serialized Private Var
    [SerializeField]
    private GameObject m_Graphics;
    [SerializeField]
    protected EnemyType m_Type;

    [SerializeField]
    protected Image m_LifeBar;
    [SerializeField]
    protected Image m_AttackBar;
    [SerializeField]
    protected int m_Life;
    [SerializeField]
    protected int m_NbBeforeAttack;
    /// <summary>
    /// Keeps the inspector countdown from before Start randomizes m_NbBeforeAttack, so the
    /// inspector value stays the base for the roll.
    /// </summary>
    protected int m_InitNbBeforeAttack;
    [SerializeField]
    protected int m_Attack;
    [SerializeField]
    protected bool m_Doublecase;
    [SerializeField]
    protected int m_MaxLife;
    protected bool m_IsBlind;
    [SerializeField]
    protected Animator m_AnimController;
    [SerializeField]
    private Text m_UiAttack;
    [SerializeField]
    private Text m_UiLife;
    [SerializeField]
    private Text m_UiNbBeforeAttack;
    [SerializeField]
    protected GameObject m_FloatTextPosition;
    protected int m_Power;
    [SerializeField]
    protected int m_CurrentTurn;
    [SerializeField]
    protected int m_PowerValue;
    
    //Min Max Valeur ATTQ + Vie
    [Header("Valeur Min/Max ATTQ/SANTE")]
    [SerializeField]
    protected int m_AttackMin;
    [SerializeField]
    protected int m_AttackMax;
    [SerializeField]
    protected int m_LifeMin;
    [SerializeField]
    protected int m_LifeMax;
    //Evolution en fonction du niveau
    [Header("Pourcentage evolution en fonction du Niveau")]
    [SerializeField]
    protected float m_AttackPercent;
    [SerializeField]
    protected float m_LifePercent;

    [SerializeField]
    protected GameObject m_UISpriteAttack;
    [SerializeField]
    protected GameObject m_DeathSprite;

    protected SkillManager m_SkillManager;

    //FX Buff + Debuff
    protected bool m_Stuned;
    protected bool m_Poisoned;
    protected bool m_Zoned;
    protected bool m_BuffedAttack;
    protected bool m_BuffedDefense;
    protected GameObject m_BuffedAttackGameObject;

    [SerializeField]
    protected int m_Index;
    [SerializeField]
    protected Animator m_AnimChrono;
    [SerializeField]
    protected GameObject m_Shield;
    [SerializeField]
    protected Animator m_ShieldAnim;
    [SerializeField]
    protected GameObject m_EffectPosition;
    [SerializeField]
    protected GameObject m_BleedAnimation;
    [SerializeField]
    protected GameObject m_CriticAnimation;
    [SerializeField]
    protected GameObject m_FxStuned;
    [SerializeField]
    protected Animator m_FxBlind;

    [Header("Pourcentage d esquive")]
    [SerializeField]
    protected int m_PourcentageEsquive;
    [Header("Priorité")]
    [SerializeField]
    protected int m_Priority;
    [Header("CoupCritique")]
    [SerializeField]
    protected int m_Crit;
    [SerializeField]
    private GameObject m_FeedBackPrio;

    [Header("ID_Stats")]
    [SerializeField]
    private StatID m_IDEnnemy;

    [SerializeField]
    private bool m_DontDestroyOnDie;
    /// <summary>
    /// Attacks whose PaNumberAttackIndex is below this value miss in SuccesAttack.
    /// </summary>
    [SerializeField]
    private int m_MinPowerValue;
    #endregion
    #region Private Var
    /// <summary>
    /// Set when the dead trigger fires on an enemy that is kept rather than destroyed.
    /// </summary>
    private bool m_endboss;
    #endregion
    #region Protected Var
    /// <summary>
    /// Cleared at the end of CheckLifePoint; Update calls that method every frame, so this flag
    /// makes the death sequence run only once.
    /// </summary>
    protected bool m_IsAlive = true;
#endregion

    #region Monobehaviour Functions
    private void Start() {
    	m_InitNbBeforeAttack = m_NbBeforeAttack;
    	// The countdown is rolled between 70% and 130% of the inspector value and truncated: 5
    	// gives a float from 3.5 to 6.5, so 4.9 becomes 4; an inspector value of 0 or 1 always
    	// ends as 1.
    	float nbBeforeAttack = Random.Range(m_InitNbBeforeAttack *0.7f, m_InitNbBeforeAttack*1.3f);
    	if(nbBeforeAttack < 1)
    	{
    		nbBeforeAttack = 1;
    	}
    	m_NbBeforeAttack = (int)nbBeforeAttack;
    	m_SkillManager = GetComponent<SkillManager>();
    	InitEnnemy();
    	// MaxLife is taken from the life rolled in InitEnnemy, so any inspector MaxLife is
    	// replaced and the enemy starts at full health.
    	m_MaxLife = m_Life;
    	SetUI();
    }
    #endregion
    #region Get Set 
    public GameObject Graphics
    {
    	get {
    		return m_Graphics;
    	}
    	set{
    		m_Graphics = value;
    	}
    }
    public GameObject FeedBackPrio
    {
    	get {
    		return m_FeedBackPrio;
    	}
    	set{
    		m_FeedBackPrio = value;
    	}
    }
    public Animator BlindAnim
    {
    	get {
    		return m_FxBlind;
    	}
    }


    #endregion
    #region Public Functions
    public void Update() {
        SetUI();
        CheckLifePoint();
    }
    /// <summary>
    /// Ignores the click when the pointer is over UI; otherwise it applies the weapon skill with no
    /// priority, action-point, animation or miss handling.
    /// </summary>
    public void OnClick () {
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        GetAttacked(GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>().Weapon.SkillManager);
    }

    public void PlayChrono()
    {
    	// Running the chrono clears the stun, so the next call to CheckIfCanAttack advances the
    	// turn again.
    	m_Stuned  = false;
        m_AnimChrono.ResetTrigger("attack");
        m_AnimChrono.SetTrigger("Chrono");
        // Shows the attack icon when exactly one turn is left, e.g. a countdown of 4 with current
        // turn 3.
        if(m_NbBeforeAttack - m_CurrentTurn == 1)
        {
            m_UISpriteAttack.SetActive(true);
        }
    }
    public bool HasEsquive()
    {
    	// Random.Range with ints returns 0 to 99, so a dodge percentage of 25 succeeds on 25 of
    	// the 100 values; 0 never dodges and 100 or more always does.
    	int random = Random.Range(0,100);
    	if(random < m_PourcentageEsquive)
    	{
    		return true;
    	}
    	return false;
    }
    public bool HasCrit()
    {
    	// Same roll as HasEsquive, tested against m_Crit.
    	int random = Random.Range(0,100);
    	if(random < m_Crit)
    	{
    		return true;
    	}
    	return false;
    }
    public int Priority
    {
    	get {return m_Priority;}
    	set {m_Priority = value;}
    }
    public GameObject GetCriticAnim()
    {
    	return m_CriticAnimation;
    }


    private void OnMouseDown()
    {
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {

            return;
        }
        // A click is dropped here when FightManager rejects this enemy's priority, before any
        // action points or weapon effects are touched.
        if(!FightManager.Instance.CheckPriority(m_Priority))
        {
            Debug.Log("Pas la bonne priorité");
            return;
        }
        PlayerData.Instance.Inventory.Weapon.CheckEffect();
		//Si je n'ai pas de buff qui m'enleve pa je les enlèves
    	if(!PAManager.Instance.Buff)
    	{
    		PAManager.Instance.InCreasePa(1);
        	Interface.InterfaceManager.Instance.IncreasePaUi();
    	}
    	//Je check l'id power puis je gère les anims
        switch(PAManager.Instance.CurrentIDPower)
        {
            case 2 :
            PlayerAnimator.Instance.AnimationTrigger("slash");
            if(!SuccesAttack())return;
            FightManager.Instance.EnableButton(false);
            StartCoroutine(DelayAttackZone());
            return;
            case 3:
            PlayerAnimator.Instance.AnimationTrigger("slash");
            if(!SuccesAttack())return;
            FightManager.Instance.EnableButton(false);
            StartCoroutine(DelayAttackZone());
            return;
            case 4:
            break;
            default:
            PlayerAnimator.Instance.AnimationTrigger("attack");
            if(!SuccesAttack())return;
            break;
        }
        CameraManager.Instance.ShakeCamera(0.3f, 2f, 0.5f);
        m_AnimController.SetTrigger("touched");
        FeedBackManager.Instance.CallFeedBack(FeedBackManager.Instance.TouchPosition);
        FeedBackManager.Instance.ShakeObject(this.gameObject, 0.5f, 0.3f);
        GetAttacked(GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>().Weapon.SkillManager);

        // A landed hit clears the buff here, while a miss clears it inside SuccesAttack.
        PAManager.Instance.ResetBuff();
    }
    /// <summary>
    /// Checks in order for player blindness, then the minimum power value, then this enemy's dodge,
    /// so the dodge is rolled only when the first two pass. Each miss resets the PA buff, still
    /// counts an attack with FightManager, shows the miss text and resets the weapon effect. A
    /// blind miss also clears the blindness on the player and in the feedback.
    /// </summary>
    private bool SuccesAttack()
    {
        if(PlayerData.Instance.IsBlind)
        {
            FeedBackManager.Instance.BlindNess(false);
            PAManager.Instance.ResetBuff();
            FightManager.Instance.IncreaseNumberAttack();
            FeedBackManager.Instance.MissFeedBack(m_FloatTextPosition.transform.position);
            PlayerData.Instance.IsBlind = false;
            PlayerData.Instance.Inventory.Weapon.ResetEffect();
            MissionManager.instance.ActiveMission(GameEvent.PlayerAttack,Scene.Fight,StatID.MissAttq);
            return false;
        }
        if(PAManager.Instance.PaNumberAttackIndex < m_MinPowerValue)
        {
            PAManager.Instance.ResetBuff();
            FightManager.Instance.IncreaseNumberAttack();
            FeedBackManager.Instance.MissFeedBack(m_FloatTextPosition.transform.position);
            PlayerData.Instance.Inventory.Weapon.ResetEffect();
            return false;
        }
        if(HasEsquive())
        {
        	PAManager.Instance.ResetBuff();
        	FightManager.Instance.IncreaseNumberAttack();
        	FeedBackManager.Instance.MissFeedBack(m_FloatTextPosition.transform.position);
            PlayerData.Instance.Inventory.Weapon.ResetEffect();
            MissionManager.instance.ActiveMission(GameEvent.PlayerAttack,Scene.Fight,StatID.MissAttq);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Waits 0.6 s and then asks FightManager to spread the zone effect, through ZonedDouble for
    /// DoubleCase enemies and through Zoned otherwise. After that it applies the weapon skill to
    /// this enemy itself.
    /// </summary>
    private IEnumerator DelayAttackZone()
    {
        yield return new WaitForSeconds(0.6f);
            m_AnimController.SetTrigger("touched");
            FeedBackManager.Instance.ShakeObject(this.gameObject, 0.5f, 0.3f);
        if(!DoubleCase)
        {
            FightManager.Instance.Zoned(this);
        }
        else
        {
            FightManager.Instance.ZonedDouble(this);
        }
        GetAttacked(GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>().Weapon.SkillManager);
        PAManager.Instance.ResetBuff();
    }
    /// <summary>
    /// A second way to hit this enemy, with no priority or miss checks; unlike OnMouseDown, it
    /// applies the skill before it triggers the player animation.
    /// </summary>
    public void AttackEnnemy() {
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if(!PAManager.Instance.Buff)
        {
            PAManager.Instance.InCreasePa(1);
            Interface.InterfaceManager.Instance.IncreasePaUi();
        }
        GetAttacked(GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>().Weapon.SkillManager);
        PlayerAnimator.Instance.AnimationTrigger("attack");
        m_AnimController.SetTrigger("touched");

        CameraManager.Instance.ShakeCamera(0.3f, 2f, 0.5f);
        FeedBackManager.Instance.CallFeedBack(FeedBackManager.Instance.TouchPosition);
        FeedBackManager.Instance.ShakeObject(this.gameObject, 0.5f, 0.3f);
        PAManager.Instance.ResetBuff();
    }

    /// <summary>
    /// An attack is counted with FightManager only when the skill's character is tagged Player, so
    /// enemy skills applied here are not counted.
    /// </summary>
    public void GetAttacked (SkillManager skill) {
        skill.ActiveSkill(this);
        if(skill.Character.gameObject.tag == "Player")
        {
            FightManager.Instance.IncreaseNumberAttack();
        }
    }

    /// <summary>
    /// Used for enemies caught in a zone: it plays hit feedback at the effect position and applies
    /// the weapon skill without counting an extra attack.
    /// </summary>
    public void AttackedInZone() {
        m_AnimController.SetTrigger("touched");
        FeedBackManager.Instance.CallFeedBack(m_EffectPosition.transform.position);
        FeedBackManager.Instance.ShakeObject(this.gameObject, 0.5f, 0.3f);
        GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>().Weapon.SkillManager.ActiveSkill(this);
    }

    /// <summary>
    /// Shows the turns left: a countdown of 4 at current turn 1 shows 3; once the count is reached,
    /// the label shows the full countdown instead of 0.
    /// </summary>
    public void UpdateNumberAttackUI() {
        if(m_CurrentTurn >= m_NbBeforeAttack) {
            m_UiNbBeforeAttack.text = m_NbBeforeAttack.ToString();
            return;
        }
        m_UiNbBeforeAttack.text = (m_NbBeforeAttack - m_CurrentTurn).ToString();
    }

    public void BuffDefense ()
    {
        // Rebind resets the shield animator so the shield is shown from its first state.
        m_ShieldAnim.Rebind();
        m_BuffedDefense= true;
        m_Shield.SetActive(true);
    }
    override public void ResetDefense ()
    {
        m_BuffedDefense = false;
        m_ShieldAnim.Rebind();
        m_ShieldAnim.SetTrigger("block");
        // Hides the shield object after a one-second wait, following the block trigger.
        StartCoroutine(SetActive(false,m_Shield,1));
        MissionManager.instance.ActiveMission(GameEvent.PlayerAttack,Scene.Fight,StatID.shieldBreak);
    }
    IEnumerator SetActive (bool active,GameObject go,float delay)
    {
        yield return  new WaitForSeconds(1f);
        go.SetActive(active);
    }

    public void NbTurnToZero() {
        m_UiNbBeforeAttack.text = "0";
    }

    public void CheckLifePoint () {
        if(m_Life <=0 && m_IsAlive) {
            // A revive is started first when the skill manager has one; the stat, mission and
            // death steps below still run in the same call.
            if(GetComponent<SkillManager>().HasRevive)
            {
                GetComponent<SkillManager>().StartRevive(this);
            }
            StatManager.instance.IncreaseStat(m_IDEnnemy,1);
            MissionManager.instance.ActiveMission(GameEvent.MobDeath,Scene.Fight,m_IDEnnemy);
            m_UiNbBeforeAttack.text = "0";
            // Life is set to exactly 0, so the labels and PercentLife show no negative value.
            m_Life = 0;
            //reset aniamtion
            if(!m_DontDestroyOnDie)
            {
                m_AnimController.Rebind();
                m_AnimController.SetTrigger("dead");
            }
            else if(!m_endboss)
            {
                m_AnimController.SetTrigger("dead");
                m_endboss = true;
            }
            m_UISpriteAttack.GetComponent<Animator>().SetTrigger("Dead");
            FightManager.Instance.RemoveEnnemy(this);
            //on ignore le raycast
            GetComponent<Collider2D>().enabled =false;
            m_DeathSprite.SetActive(true);
            if(!m_DontDestroyOnDie)
            {
                // Destroyed one second later, leaving the dead trigger and the death sprite on
                // screen; kept enemies start EndBossFinal on their Animation component instead.
                Destroy(gameObject, 1f);
            }
            else
            {
                GetComponent<FeedBack.Animation.Animation>().EndBossFinal();
            }
            m_IsAlive = false;
        }
    }

    /// <summary>
    /// Called once per enemy turn: the count advances only while not stunned, and true means the
    /// countdown is reached, e.g. a countdown of 3 is ready on the third unstunned call.
    /// </summary>
    public bool CheckIfCanAttack() {
        if(!m_Stuned)
        {
            m_CurrentTurn++;
        }
        return m_CurrentTurn >= m_NbBeforeAttack;
    }

    public void Attack() {
        m_UiNbBeforeAttack.text = "0";
        GetComponent<SkillManager>().ActiveSkill(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerData>());
        // The turn is reset before UpdateNumberAttackUI, so the label shows the full countdown
        // again.
        m_CurrentTurn = 0;
        UpdateNumberAttackUI();
    }

    private void SetUI() {
        // Shows a damage range from 85% to 115% of the skill damage, truncated: a damage of 20
        // displays "17 - 23".
        m_UiAttack.text = ((int)(GetComponent<SkillManager>().Damage * 0.85f)).ToString() + " - " + ((int)(GetComponent<SkillManager>().Damage * 1.15f)).ToString();
        m_UiLife.text = m_Life.ToString();
    }

    protected void InitEnnemy() {
         //initialisation de la vie
         int life = Random.Range(m_LifeMin,m_LifeMax);
         m_Life = (int)PercentDifficulty(GameManager.Instance.CurrentLevel,m_LifePercent,life);
         //Initialisation des degats
        int damage = Random.Range(m_AttackMin,m_AttackMax);
        GetComponent<SkillManager>().InitDamage = damage;
        GetComponent<SkillManager>().Damage = (int)PercentDifficulty(GameManager.Instance.CurrentLevel, m_AttackPercent, damage);

        if(PlayerData.Instance.DifficultyEnnemi > 0)
        {
            // The integer math multiplies before it divides: a damage of 40 at difficulty 25 adds
            // 10 and gives 50, while a damage of 3 at 25 adds 0.
            int extraDamage= (GetComponent<SkillManager>().Damage * PlayerData.Instance.DifficultyEnnemi/100);
            GetComponent<SkillManager>().Damage += extraDamage;
        }
        // InitDamage ends as the fully scaled damage and overwrites the raw roll stored above.
        GetComponent<SkillManager>().InitDamage = GetComponent<SkillManager>().Damage;
    }
    public void BuffAttacked ()
    {
        
    }
    public void EnableSpriteAttack (bool active)
    {
        if(active)
        {
            m_UISpriteAttack.SetActive(true);
            return;
        }
        m_UISpriteAttack.SetActive(false);
    }
    /// <summary>
    /// Compounds the percent once per level: a base of 100 at 10% for level 2 gives 110, then 121;
    /// level 0 or below returns the base unchanged.
    /// </summary>
    public float PercentDifficulty (int level, float percent, int baseValue)
    {  
        float value = baseValue;
        for(int i = 0;i< level;i++)
        {
            value = value + ((value*percent)/100);
        }
        return value;
    }

    #endregion 

    #region Get Set Variable
    public override int Life {
        get {
            return m_Life;
        }
        set {
            // A value above MaxLife stores MaxLife; there is no lower clamp, because
            // CheckLifePoint handles zero and below.
            m_Life = value > m_MaxLife ? m_MaxLife : value;
        }
    }

    public GameObject UI_AttackICON {
        get {
            return m_UISpriteAttack;
        }
        set {
            m_UISpriteAttack = value;
        }
    }

    public override int MaxLife {
        get {
            return m_MaxLife;
        }
        set {
            m_MaxLife = value;
        }
    }

    public int Index{
        get {
            return m_Index;
        }
        set {
            m_Index = value;
        }
    }

    public int NbBeforeAttack {
        get {
            return m_NbBeforeAttack;
        }
    }

    public int CurrentTurn {
        get {
            return m_CurrentTurn;
        }
        set {
            m_CurrentTurn = value;
        }
    }

    public override Animator AnimController {
        get {
            return m_AnimController;
        }
        set {
            m_AnimController = value;
        }
    }
    public GameObject BuffedAttackGameObject{
        get {
            return m_BuffedAttackGameObject;
        }
        set {
            m_BuffedAttackGameObject = value;
        }
    }
    public bool DoubleCase{
        get {
            return m_Doublecase;
        }
        set {
            m_Doublecase = value;
        }
    }
    public override bool IsBlind {
        get {
            return m_IsBlind;
        }
        set {
            m_IsBlind = value;
        }
    }
    public override GameObject FloatTextPosition
    {
        get {
            return m_FloatTextPosition;
        }
    }
    public SkillManager SkillManager{
        get { return m_SkillManager; }
    }

    public EnemyType Type{
        get { return m_Type;}
    }
    public bool BuffedAttack { get{return m_BuffedAttack;} set{m_BuffedAttack = value;}}
    public bool BuffedDefense { get { return m_BuffedDefense; } set { m_BuffedDefense = value; } }
    /// <summary>
    /// Reports 10000000 while the defense buff is on and 0 otherwise; the setter ignores assigned
    /// values.
    /// </summary>
    public override int Defense { get { return BuffedDefense ? 10000000 : 0; } set {} }
    /// <summary>
    /// Life as a percentage of MaxLife, e.g. 30 of 120 gives 25.
    /// </summary>
    public override float PercentLife { get { return ((float)m_Life / m_MaxLife) * 100; } }
    public GameObject EffectPosition { get { return m_EffectPosition; } }
    public override GameObject Body { get { return this.gameObject; } }
    public override GameObject BleedAnimation { get { return m_BleedAnimation; } }
    public bool Stuned {get {return m_Stuned;} set{m_Stuned = value;}}
    public GameObject FxStuned {get {return m_FxStuned;} set{m_FxStuned = value;}}
    #endregion
}
}
