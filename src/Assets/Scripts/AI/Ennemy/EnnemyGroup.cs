using Ennemy;
using System.Collections.Generic;
using UnityEngine;

public class EnnemyGroup : MonoBehaviour
{
    [SerializeField]
    List<EnnemyClass> m_enemy;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public List<EnnemyClass> GetEnnemy()
    {
        // Returns the serialized list itself, so callers' changes alter this group.
        return m_enemy;
    }
}
