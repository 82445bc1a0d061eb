/*
 * Inspector-configured pattern holding a difficulty level and an enemy group, from which a luck
 * value can be rolled.
 */
using UnityEngine;

public class RogueLikePatern : MonoBehaviour
{
    [Header("Difficulty 0=Simple 1=Medium 2=Hard")]
    [SerializeField]
    protected int m_Difficulty;

    [Header("Ennemy du pattern")]
    [SerializeField]
    private EnnemyGroup m_EnnemyPatern;

    public int Difficulty { get { return m_Difficulty; } }
    #region Public_Function
    public void InitRogueLikeManager()
    {
    }
    #endregion
    #region Protected_Function

    /// <summary>
    /// The integer Random.Range excludes its upper bound. Difficulty 0 gives 0 to 2, difficulty 1
    /// gives 3 to 6, and any other value gives 7 to 9.
    /// </summary>
    protected int InitGameLuck()
    {
        if(m_Difficulty == 0)
        {
            return UnityEngine.Random.Range(0, 3);
        }
        if (m_Difficulty == 1)
        {
            return UnityEngine.Random.Range(3, 7);
        }

        return UnityEngine.Random.Range(7, 10);

    }

    protected void SetRogueLikePatern()
    {
    }
    #endregion
}
