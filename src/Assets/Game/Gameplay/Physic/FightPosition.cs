/*
 * Moves the player and one enemy onto two fixed points set in the inspector for a fight, then puts
 * them back where they stood. Other classes reach it through the static instance assigned in
 * Awake.
 */
using UnityEngine;

public class FightPosition : MonoBehaviour
{
    [SerializeField] private Transform m_posPlayer, m_posEnemy;

    private Vector3 m_initPosPlayer, m_initPosEnemy;

    private GameObject m_MovedEnemy;

    public static FightPosition instance;
    private void Awake()
    {
        instance = this;

    }

    void Start()
    {
        m_initPosPlayer = PlayerData.Instance.PlayerRenderer.transform.position;
    }

    public void MovePlayer(GameObject Player)
    {
        m_initPosPlayer = Player.transform.position;
        Player.transform.position = m_posPlayer.position;
    }

    public void ResetPlayer()
    {
        // This moves PlayerData's renderer, not the object passed to MovePlayer, back to the
        // position saved by MovePlayer, or by Start if MovePlayer never ran.
        PlayerData.Instance.PlayerRenderer.transform.position = m_initPosPlayer;
    }

    public void MoveEnemy(GameObject Enemy)
    {
        m_MovedEnemy = Enemy;

        m_initPosEnemy = Enemy.transform.position;

        Enemy.transform.position = m_posEnemy.position;
    }

    public void ResetEnemy()
    {
        // Nothing happens until MoveEnemy has run, and only the enemy moved most recently is
        // returned.
        if(m_MovedEnemy != null)
        m_MovedEnemy.transform.position = m_initPosEnemy;
    }
}
