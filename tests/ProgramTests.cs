/*
 * Calls the private static methods of GameStateApprobator.Program through reflection and checks
 * what Main prints for a good setup and for bad settings. Each run gets a fresh temporary folder
 * as the current directory, and console output is captured into a StringWriter. The Console
 * collection keeps these tests from running alongside others that swap the console.
 */
using ProbAstimator;
using ReflectionLibrary;
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace GameStateApprobator.Tests
{
    [Collection("Console")]
    public class ProgramTests
    {
        static readonly Type program = Type.GetType("GameStateApprobator.Program, GameStateApprobator");

        internal static T ProgramMethod<T>(string name) where T : class
        {
            // Only non-public static methods are found; CreateDelegate throws if the signature
            // does not fit T.
            MethodInfo method = program.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            return Delegate.CreateDelegate(typeof(T), method) as T;
        }

        /// <summary>
        /// Runs Main in a new folder holding the given settings.txt and state.txt (none where null)
        /// and returns what it printed.
        /// </summary>
        static string RunMain(string settings, string state)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            if (settings != null)
            {
                File.WriteAllText(Path.Combine(folder, "settings.txt"), settings);
            }
            if (state != null)
            {
                File.WriteAllText(Path.Combine(folder, "state.txt"), state);
            }

            string oldFolder = Environment.CurrentDirectory;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Environment.CurrentDirectory = folder;
            try
            {
                ProgramMethod<Action<string[]>>("Main")(new string[0]);
            }
            finally
            {
                // The directory is restored and the folder removed even when Main throws.
                Environment.CurrentDirectory = oldFolder;
                Directory.Delete(folder, true);
            }
            return output.ToString();
        }

        [Fact]
        public void MainPlaysTheStartStateToItsEnd()
        {
            // The settings file names the assembly holding WorldState, and the vertical blinker
            // must print as a horizontal line before ending with the cycle status.
            string output = RunMain(typeof(WorldState).Assembly.Location, ".....\n..#..\n..#..\n..#..\n.....\n");

            Assert.Contains("Стартовое состояние", output);
            Assert.Contains(".....\n.###.\n.....", output.Replace("\r", ""));
            Assert.Contains("Игра завершена со статусом \"Цикл\"", output);
        }

        [Theory]
        [InlineData(null, "Отсутствует файл settings.txt")]
        [InlineData("", "В файле настроек слишком мало аргументов")]
        [InlineData("missing.dll", "Файл missing.dll не найден")]
        [InlineData("ReflectionLibrary", "Не удалось найти тип IStateCalculator")]
        public void MainStopsOnBadSettings(string settings, string message)
        {
            // The library's path is known only at run time, so InlineData carries a marker that is
            // swapped for it.
            if (settings == "ReflectionLibrary")
            {
                settings = typeof(TypeGetter).Assembly.Location;
            }

            Assert.Contains(message, RunMain(settings, null));
        }
    }
}
