/*
 * Steps a world one generation: each cell of a new same-sized state is computed from the untouched
 * old one, which becomes its Previous; Iteration counts the steps taken.
 */
namespace ProbAstimator
{
    public class GameApprobator
    {
        public int Iteration { get; private set; }

        public WorldState iterate(WorldState world, IStateCalculator calc)
        {
            WorldState next = new WorldState(world.Width, world.Height);
            next.Previous = world;

            for (int x = 0; x < world.Width; x++)
            {
                for (int y = 0; y < world.Height; y++)
                {
                    next[x, y] = calc.Calculate(world, x, y);
                }
            }

            Iteration++;
            return next;
        }
    }
}
