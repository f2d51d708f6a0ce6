using System.IO;
using System.Linq;

namespace ProbAstimator.Loaders
{
    /// <summary>
    /// Reads the field a line a row: '#' is a live cell, any other character a dead one. The field
    /// is as wide as the longest line.
    /// </summary>
    public class FileLoader : StateLoader
    {
        public string FileName { get; set; } = "state.txt";

        public override WorldState LoadStartState()
        {
            string[] lines = File.ReadAllLines(FileName);
            WorldState state = new WorldState(lines.Max(l => l.Length), lines.Length);

            for (int y = 0; y < lines.Length; y++)
            {
                for (int x = 0; x < lines[y].Length; x++)
                {
                    state[x, y] = lines[y][x] == '#';
                }
            }

            return state;
        }
    }
}
