using UnityEngine;

namespace Player
{
    /// <summary>
    /// Sets Life to 0 on each object tagged Enemy whose life is below 20% of its max; each such
    /// object must carry an EnnemyClass component.
    /// </summary>
    public class Execute : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemys)
            {
                // With MaxLife 50 the threshold is 50 * 20 / 100 = 10, so life 9 is executed and
                // life 10 survives.
                if (enemy.GetComponent<Ennemy.EnnemyClass>().Life < enemy.GetComponent<Ennemy.EnnemyClass>().MaxLife * (20)/100)
                {
                    print("Relic : Execute");
                    enemy.GetComponent<Ennemy.EnnemyClass>().Life = 0;
                }
            }
        }
    }
}
