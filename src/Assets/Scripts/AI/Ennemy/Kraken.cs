using System.Collections.Generic;
using UnityEngine;
using Ennemy;
using Fight;
public class Kraken : MonoBehaviour {
    [SerializeField]
    private GameObject [] Tentacles;
    private GameObject [] m_SpawnPoint;
    private BoxCollider2D k_collider;
    private List<GameObject> m_tentacle;
    private List<EnnemyClass> m_TentacleEnnemy = new List<EnnemyClass>();
	// Use this for initialization
	void Awake () {
	    InitTentacle();
        k_collider = GetComponent<BoxCollider2D>();
	}

    private void Start() {
    }

    // Update is called once per frame
    void Update () {
        CheckLifeTentacle();
	}

    private void InitTentacle()
    {
        Vector3 tmp = Tentacles[0].transform.position;

        GameObject go = Instantiate(Tentacles[0], tmp, Quaternion.identity, FightManager.Instance.GetSpawn(1));
        go.transform.localPosition = tmp;
        FightManager.Instance.AddEnnemy(go.GetComponent<EnnemyClass>());
        EnnemyClass ec = go.GetComponent<EnnemyClass>();
        m_TentacleEnnemy.Add(ec);


        tmp = Tentacles[1].transform.position;


        go = Instantiate(Tentacles[1], tmp, Quaternion.identity,FightManager.Instance.GetSpawn(2));
        go.transform.localPosition = tmp;

        EnnemyClass ec2 = go.GetComponent<EnnemyClass>();
        m_TentacleEnnemy.Add(ec2);

        FightManager.Instance.AddEnnemy(go.GetComponent<EnnemyClass>());

        m_TentacleEnnemy.Add(go.GetComponent<EnnemyClass>());
    }
    private void CheckLifeTentacle()
    {
        if(m_TentacleEnnemy[1].Life <= 0 && m_TentacleEnnemy[0].Life <= 0)
        {
            k_collider.enabled = true;
        }
        else
        {
            k_collider.enabled = false;
        }
    }
}
