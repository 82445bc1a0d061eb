/*
 * Plays a fight through to the shop, relaunches on the same save folder and checks the kill counts
 * the new game reads back. Also saves a LevelsIsland to a file and loads it again, first with data
 * and then with null.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class StatsTests
    {
        [Fact]
        public void KillsAreSavedOnTheWayToTheShopAndReadBackByTheNextGame()
        {
            using Session s = new Session();
            s.Load(3);
            s.Do("wait 2");
            MissionTests.Fight(s);
            s.Do("click Chest", "wait 3", "click TakeGold", "wait 3", "click GoShop", "wait 3");

            // Restart keeps Dir, so the new Host reads whatever the first game saved on its way to
            // the shop.
            s.Restart();
            s.Load(3);
            Assert.Equal((1, 1), (StatManager.instance.GetStatValue(StatID.crabe), StatManager.instance.GetStatValue(StatID.pirate)));
            // The sirene stat was never fought in this run and reads back as -1, not 0.
            Assert.Equal(-1, StatManager.instance.GetStatValue(StatID.sirene));
        }

        [Fact]
        public void LevelsIslandComesBackAsSavedAndNullStaysNull()
        {
            using Session s = new Session();
            string path = Path.Combine(s.Dir, "levels.dat");
            LevelsIsland map = new LevelsIsland { NumberIsland = 3 };
            map.AddNumberIslandBranch(2);
            map.AddNumberIslandBranch(4);
            map.AddIslandID(7);
            map.Save(path, map);
            LevelsIsland back = map.Load(path);
            Assert.Equal((2, 4, 7, 3), (back.GetNumberIslandBranch(0), back.GetNumberIslandBranch(1), back.GetNumberIslandID(0), back.NumberIsland));
            // Saving null overwrites the same file, and loading it then gives null rather than an
            // empty map.
            map.Save(path, null);
            Assert.Null(map.Load(path));
        }
    }
}
