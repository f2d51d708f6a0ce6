/*
 * Prints the field to the console one text line per row, top row first, writing '#' for each live
 * cell and '.' for each dead one.
 */
using System;
using System.Text;

namespace ProbAstimator.Drawers
{
    public class ConsoleDrawer : IDrawer
    {
        public void Draw(WorldState state, int iteration)
        {
            for (int y = 0; y < state.Height; y++)
            {
                StringBuilder line = new StringBuilder();

                for (int x = 0; x < state.Width; x++)
                {
                    line.Append(state[x, y] ? '#' : '.');
                }

                Console.WriteLine(line);
            }
        }
    }
}
