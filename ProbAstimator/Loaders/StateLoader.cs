/*
 * Base for sources of the starting field a game begins from.
 */
namespace ProbAstimator.Loaders
{
    public abstract class StateLoader
    {
        public abstract WorldState LoadStartState();
    }
}
