using ActionPoint;
using Ennemy;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HostTests
    {
        // The README's sample session: Start, the missions menu, Play, then taps on the first enemy.
        [Fact]
        public void SampleSessionReachesTheFightAndHurtsTheEnemy()
        {
            using Session s = new Session();
            PlayerPrefs.SetInt("intro", 1);
            s.Do("click Start", "wait 2", "click Play", "wait 3");
            Assert.Equal("Map2", EngineHost.ActiveScene);

            EnnemyClass crab = Session.Find<EnnemyClass>("Crab");
            int life = crab.Life, gems = PAManager.Instance.GetActionPoint;
            float damage = PlayerData.Instance.Inventory.Weapon.Damage;
            s.Do("click Crab");
            Assert.InRange(life - crab.Life, (int)(damage * 0.85f), (int)(damage * 1.15f) * 2 + 1);
            Assert.Equal(gems + 1, PAManager.Instance.GetActionPoint);
        }
    }
}
