using System;
using System.IO;

namespace Play
{
    // Reads commands on stdin, one per line, and prints what the host answers. --data DIR (save folder), --seed N.
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = Path.Combine(Directory.GetCurrentDirectory(), "save");
            int seed = Environment.TickCount;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--seed") seed = int.Parse(args[++i]);
            }
            Directory.CreateDirectory(data);
            Host host = new Host(data, seed);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string answer = host.Execute(line);
                if (answer.Length > 0) Console.WriteLine(answer);
                if (line.Trim() == "quit") break;
            }
        }
    }
}
