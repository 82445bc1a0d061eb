using UnityEngine;

/// <summary>
/// Holds a per-card id that is set in the inspector.
/// </summary>
public class CardFight : MonoBehaviour
{
    [SerializeField] private int id;

    
    private void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        
    }

    private void InitQuest(ExplorerIsand explo)
    {
    }
}
