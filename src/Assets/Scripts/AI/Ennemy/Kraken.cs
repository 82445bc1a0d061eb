/*
 * Builds a boss body from two tentacle enemies. On Awake it spawns them under fight spawn points 1
 * and 2 and registers each one with FightManager. Every frame it turns its own BoxCollider2D on
 * only while both tentacles are at or below zero life.
 */
using System.Collections.Generic;
using UnityEngine;
using Ennemy;
using Fight;
public class Kraken : MonoBehaviour {
    [SerializeField]
    private GameObject [] Tentacles;
    private GameObject [] m_SpawnPoint;
    private BoxCollider2D m_Collider;
    private List<GameObject> m_tentacle;
    private List<EnnemyClass> m_TentacleEnnemy = new List<EnnemyClass>();
	// Use this for initialization
	void Awake () {
	    InitTentacle();
        m_Collider = GetComponent<BoxCollider2D>();
	}

    private void Start() {
    }

    // Update is called once per frame
    void Update () {
        CheckLifeTentacle();
	}

    private void InitTentacle()
    {
        // The prefab's world position is reused as the local offset under the spawn parent, which
        // replaces the position given to Instantiate.
        Vector3 tentaclePosition = Tentacles[0].transform.position;

        GameObject go = Instantiate(Tentacles[0], tentaclePosition, Quaternion.identity, FightManager.Instance.GetSpawn(1));
        go.transform.localPosition = tentaclePosition;
        FightManager.Instance.AddEnnemy(go.GetComponent<EnnemyClass>());
        EnnemyClass firstTentacle = go.GetComponent<EnnemyClass>();
        m_TentacleEnnemy.Add(firstTentacle);


        tentaclePosition = Tentacles[1].transform.position;


        go = Instantiate(Tentacles[1], tentaclePosition, Quaternion.identity,FightManager.Instance.GetSpawn(2));
        go.transform.localPosition = tentaclePosition;

        EnnemyClass secondTentacle = go.GetComponent<EnnemyClass>();
        m_TentacleEnnemy.Add(secondTentacle);

        FightManager.Instance.AddEnnemy(go.GetComponent<EnnemyClass>());

        m_TentacleEnnemy.Add(go.GetComponent<EnnemyClass>());
    }
    private void CheckLifeTentacle()
    {
        // Only list entries 0 and 1 are read; the collider is off whenever either of them still
        // has life above zero.
        if(m_TentacleEnnemy[1].Life <= 0 && m_TentacleEnnemy[0].Life <= 0)
        {
            m_Collider.enabled = true;
        }
        else
        {
            m_Collider.enabled = false;
        }
    }
}
