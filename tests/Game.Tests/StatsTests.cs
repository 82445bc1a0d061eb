using System.IO;
using Xunit;

namespace Game.Tests
{
    public class StatsTests
    {
        [Fact]
        public void KillsAreSavedAndReadBackByTheNextGame()
        {
            using Session s = new Session();
            s.Load(3);
            StatManager.instance.IncreaseStat(StatID.crabe, 2);
            StatManager.instance.IncreaseStat(StatID.crabe, 1);
            StatManager.instance.Save(Path.Combine(s.Dir, "stats.dat"));

            s.Restart();
            s.Load(3);
            Assert.Equal(3, StatManager.instance.GetStatValue(StatID.crabe));
            Assert.Equal(-1, StatManager.instance.GetStatValue(StatID.sirene));
        }
    }
}
