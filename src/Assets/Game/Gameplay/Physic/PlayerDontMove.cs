using UnityEngine;

public class PlayerDontMove : MonoBehaviour
{
    [SerializeField] private bool m_Win;
    // Start is called before the first frame update
    void Start()
    {
        Fight.FightManager.Instance.DontMoove = true;

        // LastFight runs only after movement is already blocked.
        if (m_Win)
        {
            Fight.FightManager.Instance.LastFight();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
