/*
 * A fight-scene button that heals the player by a percentage of max life, spending one potion and
 * one action point.
 */
using UnityEngine;
using UnityEngine.UI;
using ActionPoint;
using Player;
using Game;
using Fight;

public class Potion : MonoBehaviour
{
    [SerializeField] protected int m_HealValue;
    [SerializeField] protected Text m_NbPotion;
    [SerializeField] protected Inventory m_Inventory;

    void Update()
    {
        
    }
    public void Heal()
    {
        // At full life (100 percent) the method returns before any cost is paid.
        if(PlayerData.Instance.PercentLife == 100)
        {
            return;
        }
        
        if (PlayerData.Instance.Inventory.NbPotions > 0 && PAManager.Instance.GetActionPoint - 1 >= 0)
        {   
            // The button stays disabled for two seconds until Temporise, scheduled through Invoke,
            // re-enables it, blocking repeated presses during the potion animation.
            GetComponent<Button>().enabled = false;
            Interface.InterfaceManager.Instance.DecreasePaUi(1);
            PAManager.Instance.DecreasePa(1);
            FeedBackManager.Instance.HealFeedBack(PlayerData.Instance.PlayerRenderer.position);
            PlayerData.Instance.PlayerRenderer.GetComponent<Animator>().SetTrigger("potion");
            Invoke("Temporise", 2.0f);
            // m_HealValue is a percent applied with integer math: 30 with max life 200 gives 60;
            // at life 170, healed is 30 and life is capped at 200.
            int value = (m_HealValue) * PlayerData.Instance.MaxLife / 100;
            int healed = Mathf.Min(value, PlayerData.Instance.MaxLife - PlayerData.Instance.Life);
            if (PlayerData.Instance.Life + value <= PlayerData.Instance.MaxLife)
            {
                PlayerData.Instance.Life += value;
            }
            else
            {
                PlayerData.Instance.Life = PlayerData.Instance.MaxLife;
            }
            PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Fight, GameEvent.UpdateLifeBar);
            PlayerRelicManager.Instance.ActiveRelics(Game.Scene.Fight, GameEvent.PlayerPotion);
            PlayerData.Instance.Inventory.NbPotions--;
            m_NbPotion.text = PlayerData.Instance.Inventory.NbPotions.ToString();
            MissionManager.instance.ActiveMission(Game.GameEvent.Sort, Scene.Fight, Game.StatID.potion);
            // The floating number shows healed, the amount actually restored rather than the raw
            // heal value.
            FightManager.Instance.BattleText.ShowFloatingDamage(PlayerData.Instance.GetComponent<ACharacter>(), healed, AttackType.Heal);
        }
    }
    void Temporise()
    {
        GetComponent<Button>().enabled = true;
    }
}
