namespace ProbAstimator
{
    /// <summary>
    /// Conway's rules: a live cell with 2 or 3 live neighbours stays alive, a dead cell with
    /// exactly 3 comes alive.
    /// </summary>
    public class LifeCalculator : IStateCalculator
    {
        public bool Calculate(WorldState world, int x, int y)
        {
            int count = 0;

            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    if ((dx != 0 || dy != 0) && world[x + dx, y + dy])
                    {
                        count++;
                    }
                }
            }

            return count == 3 || (count == 2 && world[x, y]);
        }
    }
}
