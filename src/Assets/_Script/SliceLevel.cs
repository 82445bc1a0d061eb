/*
 * Stores a level range, minimum and maximum, set in the inspector.
 */
using UnityEngine;

public class SliceLevel : MonoBehaviour
{
    [Header("TrancheNiveau")]
    [SerializeField]
    protected int m_LevelMin;
    [SerializeField]
    protected int m_LevelMax;

    public SliceLevel(int levelMin, int levelMax)
    {
        this.m_LevelMin = levelMin;
        this.m_LevelMax = levelMax;
    }

    public int LevelMin { get => m_LevelMin; set => m_LevelMin = value; }
    public int LevelMax { get => m_LevelMax; set => m_LevelMax = value; }


}
