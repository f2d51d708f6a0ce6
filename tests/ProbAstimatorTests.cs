/*
 * Tests the game loop and the file loader by writing text to a temporary file and loading it with
 * FileLoader.
 */
using ProbAstimator;
using ProbAstimator.Loaders;
using System.IO;
using Xunit;

namespace GameStateApprobator.Tests
{
    public class ProbAstimatorTests
    {
        static WorldState Load(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            WorldState state = new FileLoader { FileName = file }.LoadStartState();
            File.Delete(file);
            return state;
        }

        /// <summary>
        /// A lone cell dies in one step (0). A 2x2 block is unchanged after one step (1). A
        /// vertical blinker turns horizontal, then back, matching the state two steps earlier (2).
        /// </summary>
        [Theory]
        [InlineData("...\n.#.\n...", 0, 1)]
        [InlineData("....\n.##.\n.##.\n....", 1, 1)]
        [InlineData(".....\n..#..\n..#..\n..#..\n.....", 2, 2)]
        public void LifeEndsWithTheRightStatus(string start, int status, int iterations)
        {
            GameApprobator analyzer = new GameApprobator();
            WorldState world = Load(start);
            int result;

            // Stops at the first end status or after ten steps.
            do
            {
                world = analyzer.iterate(world, new LifeCalculator());
                result = world.CalcStateType();
            }
            while (result == -1 && analyzer.Iteration < 10);

            Assert.Equal(status, result);
            Assert.Equal(iterations, analyzer.Iteration);
        }

        [Fact]
        public void FileLoaderTakesTheLongestLineAsWidth()
        {
            // The empty last row still counts and 'x' reads as dead: width 4, height 3.
            WorldState state = Load("#\n.#x#\n\n");

            Assert.Equal(4, state.Width);
            Assert.Equal(3, state.Height);
            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    Assert.Equal((x == 0 && y == 0) || (y == 1 && (x == 1 || x == 3)), state[x, y]);
                }
            }
        }
    }
}
