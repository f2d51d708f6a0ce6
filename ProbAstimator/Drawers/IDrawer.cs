/*
 * Contract for showing a world state together with its iteration number.
 */
namespace ProbAstimator.Drawers
{
    public interface IDrawer
    {
        void Draw(WorldState state, int iteration);
    }
}
