/*
 * Shows one background object at a time. SwitchBackground hides every entry in m_Background and
 * then shows the one at the given index, which must lie inside the array.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    [SerializeField]
    protected GameObject[] m_Background;
    public static BackgroundManager instance;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SwitchBackground(int index)
    {
        for (int i = 0; i < m_Background.Length; i++)
        {
            m_Background[i].SetActive(false);
        }

        m_Background[index].SetActive(true);


    }
}
