/*
 * Tracks the player's action points in a fight and spends them on three spells: a stacking attack
 * buff, a zone attack costing 3 and a shield costing 2. Each spell first checks that enough points
 * remain. It then drives the camera shake, the effects, the audio, the player animator, the UI
 * counter and a mission event before it deducts the points. The attack spells double PlayerData's
 * multiplier, ResetBuff sets it back to 1, and ResetPa clears the points, the tier and the shield
 * together. WinGem and AddGem raise the cap m_MaxPA.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace ActionPoint
{
    public class PAManager : MonoBehaviour
    {
        [SerializeField] protected int m_MaxPA = 2; //This number represent the limit of action point a player can use a some point.

        protected int m_PA;  //the action point a player have
        protected int m_PaNumberAttackCost = 1;  //the cost of an attack spell buff
        protected int m_PaNumberAttackIndex = 0; //index for showing buff visual
        protected int m_InitAttack;
        protected int m_PaNumberDefenseCost = 2; // the cost for the defense spell
        protected int m_FuturCost = 1; //The cost futur for using Spell

        [SerializeField] protected int m_DefenseValue = 40; //The value of the shield

        [SerializeField] protected PlayerData m_Player; //the player

        protected bool m_buff; //determine if we use a buff

        [SerializeField] protected GameObject[] m_FxPlayer;
        [SerializeField] protected GameObject m_FxShield;
        [SerializeField] protected Animator m_AnimFxShield;
        [SerializeField] protected GameObject[] m_BuffUiPlayer;

        private bool m_IsBuff;

        protected int m_CurrentIDPower;

        public static PAManager Instance;
        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// m_IsBuff is a separate flag from m_buff, which the Buff property exposes, and this class
        /// changes it only through this setter.
        /// </summary>
        public bool IsBuffed { get => m_IsBuff; set => m_IsBuff = value; }
        public int CurrentIDPower { get => m_CurrentIDPower; set => m_CurrentIDPower = value; }

        //increase Action Point number
        public void InCreasePa(int increaseNumber)
        {
            // The cap is checked before adding, so m_PA can pass it: with a max of 2, a PA of 1
            // and an increase of 2, the result is 3.
            if (m_PA < m_MaxPA)
            {
                m_PA += increaseNumber;
            }
        }

        public int MaxPa { get => m_MaxPA; }

        //decrease the action point number
        public void DecreasePa(int decreaseNumber)
        {
            // The check is only that points are above zero, so a PA of 1 decreased by 3 becomes
            // -2.
            if (m_PA > 0)
            {
                m_PA -= decreaseNumber;
            }
        }

        //return Point number
        public int GetActionPoint
        {
            get
            {
                return m_PA;
            }
            set
            {
                m_PA = value;
            }
        }


        //Methode for using the attack spell buff
        public void BuffAttaque()
        {
            // The cost is reset to 1 on each use, so with a PA of 0 the method returns before any
            // effect plays.
            if (m_PA - m_PaNumberAttackCost < 0)
                return;

            int indexEffect = 0;
            float[] powerupshake = new float[3] { 0.3f, 2.0f, 0.5f };
            // m_PaNumberAttackIndex counts buffs since the last ResetBuff and picks the tier. For
            // example, the third use has index 2, giving effect 2, a shake of 0.8 and power ID 2.
            // At index 4 or above, no case matches, so effect 0 and a shake of 0.3 are used and
            // m_CurrentIDPower stays unchanged.
            switch (m_PaNumberAttackIndex)
            {
                case 0:
                    powerupshake = new float[3] { 0.3f, 2.0f, 0.5f };
                    break;
                case 1:
                    indexEffect = 1;
                    m_CurrentIDPower = 1;
                    powerupshake = new float[3] { 0.6f, 2.0f, 0.5f };
                    break;
                case 2:
                    indexEffect = 2;
                    m_CurrentIDPower = 2;
                    powerupshake = new float[3] { 0.8f, 2.0f, 0.5f };
                    break;
                case 3:
                    indexEffect = 3;
                    m_CurrentIDPower = 3;
                    powerupshake = new float[3] { 1.0f, 2.0f, 0.5f };
                    break;
            }
            VideoCamera.CameraManager.Instance.ShakeCamera(powerupshake[0], powerupshake[1], powerupshake[2]);
            ActiveFXPlayer(indexEffect);
            // Sound 1 plays only for the first tier; every later use plays sound 2.
            AudioManager.instance.PlayAudioFx((m_PaNumberAttackIndex == 0) ? 1 : 2);

            // Triggers still pending are cleared so that only "powerup" fires.
            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().ResetTrigger("attack");
            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().ResetTrigger("touched");
            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().ResetTrigger("powerup");

            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().SetTrigger("powerup");

            m_PaNumberAttackCost = 1;
            // The multiplier doubles on each buff, so three buffs starting from 1 give 8.
            PlayerData.Instance.PaMultiplicateur = PlayerData.Instance.PaMultiplicateur * 2;
            Interface.InterfaceManager.Instance.DecreasePaUi(m_PaNumberAttackCost);

            // Entry 0 is the attack-buff marker and entry 1 is the shield marker, matching
            // ResetBuff and ResetDefense.
            m_BuffUiPlayer[0].SetActive(true);

            DecreasePa(m_PaNumberAttackCost);

            m_buff = true;
            m_PaNumberAttackIndex++;

            MissionManager.instance.ActiveMission(Game.GameEvent.Sort, Game.Scene.Fight, Game.StatID.attaqueBuff);
        }

        /// <summary>
        /// this is the spell "WindShake"
        /// </summary>
        public void AttackZone()
        {
            // The zone attack has a fixed cost of 3. It sets the tier to 2 without advancing it,
            // so a following BuffAttaque plays tier 2 and then moves the tier to 3.
            if (m_PA - 3 < 0)
                return;
            float[] powerupshake = new float[3] { 0.3f, 2.0f, 0.5f };
            m_buff = true;



            int indexEffect = 2;
            m_CurrentIDPower = 2;
            m_PaNumberAttackIndex = 2;
            powerupshake = new float[3] { 0.8f, 2.0f, 0.5f };


            VideoCamera.CameraManager.Instance.ShakeCamera(powerupshake[0], powerupshake[1], powerupshake[2]);
            ActiveFXPlayer(indexEffect);
            AudioManager.instance.PlayAudioFx((m_PaNumberAttackIndex == 0) ? 1 : 2);

            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().ResetTrigger("attack");
            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().ResetTrigger("touched");
            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().ResetTrigger("powerup");

            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().SetTrigger("powerup");


            PlayerData.Instance.PaMultiplicateur = PlayerData.Instance.PaMultiplicateur * 2;
            Interface.InterfaceManager.Instance.DecreasePaUi(3);
            DecreasePa(3);

            MissionManager.instance.ActiveMission(Game.GameEvent.Sort, Game.Scene.Fight, Game.StatID.attaqueZone);
        }


        /// <summary>
        /// m_FuturCost is set to 1 at its declaration and in ResetPa only.
        /// </summary>
        public int GetAttackCost
        {
            get
            {
                return m_FuturCost;
            }
        }

        public int GetDefenseCost
        {
            get
            {
                return m_PaNumberDefenseCost;
            }
        }

        /// <summary>
        /// All effects are hidden before one is shown. The index reaches 3 from BuffAttaque, so the
        /// array needs at least four entries.
        /// </summary>
        public void ActiveFXPlayer(int index)
        {
            for (int i = 0; i < m_FxPlayer.Length; i++)
            {
                m_FxPlayer[i].SetActive(false);
            }
            m_FxPlayer[index].SetActive(true);
        }


        public void BuffDefense()
        {
            // The shield stacks: two casts with a value of 40, starting from a Defense of 0, give
            // 80.
            if (m_PA - m_PaNumberDefenseCost >= 0)
            {
                m_Player.Defense += m_DefenseValue;
                Interface.InterfaceManager.Instance.DecreasePaUi(m_PaNumberDefenseCost);
                m_FxShield.SetActive(true);
                m_BuffUiPlayer[1].SetActive(true);
                PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().SetTrigger("shield");
                DecreasePa(m_PaNumberDefenseCost);

                MissionManager.instance.ActiveMission(Game.GameEvent.Sort, Game.Scene.Fight, Game.StatID.shieldUse);
            }
        }

        /// <summary>
        /// The cap rises by one here without refreshing the UI, unlike AddGem.
        /// </summary>
        public void WinGem()
        {
            m_MaxPA++;
        }
        /// <summary>
        /// Fight pass, we had gem when personna is win
        /// </summary>
        /// <param name="n"></param>
        public void AddGem(int n)
        {
            // The cap rises by n and the UI redraws with the new maximum.
            m_MaxPA += n;
            Interface.InterfaceManager.Instance.IncreasePAView(m_MaxPA);
        }

        public void ResetPa()
        {
            // This clears the points and counters, then the attack buff and the shield, leaving
            // the cap m_MaxPA unchanged.
            m_PA = 0;
            m_PaNumberAttackCost = 1;
            m_PaNumberAttackIndex = 0;
            m_FuturCost = 1;

            ResetBuff();
            ResetDefense();
        }

        public void ResetBuff()
        {
            // The multiplier goes back to 1, which undoes every doubling made by the attack
            // spells.
            PlayerData.Instance.PaMultiplicateur = 1;
            for (int i = 0; i < m_FxPlayer.Length; i++)
            {
                m_FxPlayer[i].SetActive(false);
            }

            m_BuffUiPlayer[0].SetActive(false);

            m_CurrentIDPower = 0;
            m_buff = false;
            m_PaNumberAttackIndex = 0;
        }

        /// <summary>
        /// determine if a buff is used
        /// </summary>
        public bool Buff
        {
            get
            {
                return m_buff;
            }
        }

        public void ResetDefense()
        {
            // The shield effect is switched on to play its "block" animation and is hidden one
            // second later, even if no shield was active.
            m_Player.Defense = 0;
            m_BuffUiPlayer[1].SetActive(false);
            m_FxShield.SetActive(true);
            m_AnimFxShield.SetTrigger("block");
            StartCoroutine(EnableWithTime(m_FxShield, false, 1.0f));
        }
        /// <summary>
        /// Waits for delay seconds, then sets go to active. It is started from this component, so
        /// it runs only while the component stays enabled.
        /// </summary>
        IEnumerator EnableWithTime(GameObject go, bool active, float delay)//use for coroutine
        {

            yield return new WaitForSeconds(delay);
            go.SetActive(active);
        }
        private void Ultra()
        {
        }

        /// <summary>
        /// This exposes how many attack tiers have been used since the last reset.
        /// </summary>
        public int PaNumberAttackIndex { get => m_PaNumberAttackIndex; }
    }
}
