namespace ProbAstimator
{
    public interface IStateCalculator
    {
        /// <summary>
        /// Whether the cell at (x, y) is alive in the next state.
        /// </summary>
        bool Calculate(WorldState world, int x, int y);
    }
}
