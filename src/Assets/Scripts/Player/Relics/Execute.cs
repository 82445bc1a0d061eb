using UnityEngine;

namespace Player
{
    public class Execute : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject g in enemys)
            {
                if (g.GetComponent<Ennemy.EnnemyClass>().Life < g.GetComponent<Ennemy.EnnemyClass>().MaxLife * (20)/100)
                {
                    print("Relic : Execute");
                    g.GetComponent<Ennemy.EnnemyClass>().Life = 0;
                }
            }
        }
    }
}
