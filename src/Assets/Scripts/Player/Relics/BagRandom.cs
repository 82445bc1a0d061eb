/*
 * Adds a random 5 to 199 coins, since the int Random.Range excludes its upper bound, sets LastGain
 * through the Coin setter, and plays the gold feedback.
 */
using UnityEngine;

namespace Player
{
    public class BagRandom : ARelic
    {
        public override void Active(PlayerData player)
        {
            CheckSingleUse();
            int gain = Random.Range(5, 200);
            PlayerData.Instance.Coin += gain;
            FeedBackManager.Instance.PlayGoldBar();
        }
    }
}
