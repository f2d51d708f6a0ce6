/*
 * Reads an assembly path from the first line of settings.txt and loads that assembly. A TypeGetter
 * is then used to create a state calculator, a state loader and a drawer from it, with the two
 * helpers here serving as its console prompt and constructor filter. If the loader is a FileLoader
 * whose file is missing, a file dialog supplies the path. The start state is drawn and then
 * advanced through GameApprobator until CalcStateType returns a value other than -1, which names
 * the final status. Each failure path prints a message, waits for a key and returns.
 */
using ProbAstimator;
using ProbAstimator.Drawers;
using ProbAstimator.Loaders;
using ReflectionLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace GameStateApprobator
{
    internal class Program
    {
        const string SETTINGS_FILE_NAME = "settings.txt";
        const int SETTINGS_COUNT = 1;

        /// <summary>
        /// Used as TypeGetter's type predicate: true when the type has a non-static constructor
        /// that takes no parameters. GetConstructors() returns only public constructors, so a
        /// private parameterless one does not count.
        /// </summary>
        static bool ContainsDefaultConstructor(Type type)
        {
            ConstructorInfo[] cs = type.GetConstructors();

            foreach (ConstructorInfo c in cs)
            {
                if (!c.IsStatic && c.GetParameters().Length == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Used as TypeGetter's prompt callback: prints each candidate type with its list index and
        /// hands back the raw console line without parsing it. For example, with two candidates it
        /// prints "[0] A" and "[1] B", and typing 1 yields the string "1".
        /// </summary>
        static void InputInteger(Type sourceType, List<Type> list, out object output)
        {
            Console.Clear();
            Console.WriteLine($"В сборке найдены несколько типов, производных от {sourceType.Name}.");
            Console.WriteLine("Введите число, соответствующее нужному типу из списка");

            for (int i = 0; i < list.Count; i++)
            {
                Type t = list[i];
                Console.WriteLine("[" + i + "] " + t.Name);
            }

            output = Console.ReadLine();
        }

        /// <summary>
        /// Windows Forms dialogs such as the OpenFileDialog below require a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (!File.Exists(SETTINGS_FILE_NAME))
            {
                Console.WriteLine($"Отсутствует файл {SETTINGS_FILE_NAME}");
                Console.ReadKey();
                return;
            }

            string[] settings = File.ReadAllLines(SETTINGS_FILE_NAME);
            // Only the first line is read, so with SETTINGS_COUNT at 1 only an empty file stops
            // here.
            if (settings.Length < SETTINGS_COUNT)
            {
                Console.WriteLine("В файле настроек слишком мало аргументов");
                Console.ReadKey();
                return;
            }

            string assemblyName = settings[0];

            Assembly asm = null;

            try
            {
                asm = Assembly.LoadFrom(assemblyName);
            }
            catch (FileNotFoundException)
            {
                Console.WriteLine("Файл " + assemblyName + " не найден");
                Console.ReadKey();
                return;
            }
            catch (FileLoadException)
            {
                Console.WriteLine("Не удалось загрузить сборку " + assemblyName);
                Console.ReadKey();
                return;
            }
            catch (Exception e)
            {
                Console.WriteLine("Не удалось загрузить сборку. Подробности ниже.");
                Console.WriteLine(e.Message);
                Console.ReadKey();
                return;
            }

            if (asm == null)
            {
                Console.WriteLine("Непредвиденная ошибка со сборкой");
                Console.ReadKey();
                return;
            }

            // The base types are registered and the assembly is processed before any
            // CreateInstance call.
            TypeGetter getter = new TypeGetter(InputInteger, ContainsDefaultConstructor);

            getter.AddType(typeof(IStateCalculator));
            getter.AddType(typeof(StateLoader));
            getter.AddType(typeof(IDrawer));

            getter.Process(asm);

            IStateCalculator calc = getter.CreateInstance<IStateCalculator>();
            StateLoader loader = getter.CreateInstance<StateLoader>();
            IDrawer drawer = getter.CreateInstance<IDrawer>();

            // A null result means no instance was produced for that base type, and every later
            // step needs all three.
            if (calc == null)
            {
                Console.WriteLine("Не удалось найти тип IStateCalculator. Дальнейший анализ невозможен");
                Console.ReadKey();
                return;
            }
            if (loader == null)
            {
                Console.WriteLine("Не удалось найти тип StateLoader. Дальнейший анализ невозможен");
                Console.ReadKey();
                return;
            }
            if (drawer == null)
            {
                Console.WriteLine("Не удалось найти тип IDrawer. Дальнейший анализ невозможен");
                Console.ReadKey();
                return;
            }

            if (loader is FileLoader)
            {
                FileLoader floader = (loader as FileLoader);

                // The dialog appears only when the loader's preset file name does not exist.
                // Cancelling ends the run, because there is no state file to load.
                if (!File.Exists(floader.FileName))
                {
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.Filter = "Text files (txt)|*.txt";

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        floader.FileName = dlg.FileName;
                    }
                    else
                    {
                        Console.WriteLine("Процедура остановлена! Нельзя продолжать без загруженного файла состояния...");
                        Console.ReadKey();
                        return;
                    }
                }
            }

            WorldState curState = loader.LoadStartState();

            Console.WriteLine();
            Console.WriteLine("Данные загружены. Нажмите любую клавишу, чтобы продолжить");
            Console.ReadKey();

            GameApprobator analyzer = new GameApprobator();

            // world holds the evolving state, while curState stays as the start state drawn at
            // iteration 0.
            WorldState world = curState;

            Console.Clear();
            Console.WriteLine("Стартовое состояние");
            Console.WriteLine();
            drawer.Draw(curState, 0);
            Console.ReadKey();

            // -1 means the game is still running, and any other value is an index into
            // WorldState.TypeNames.
            int result = -1;

            do
            {
                Console.Clear();
                Console.WriteLine("Итерация №" + analyzer.Iteration);
                Console.WriteLine();

                // Each pass feeds the previous result back in, so the states form a chain from the
                // start state.
                world = analyzer.iterate(world, calc);

                drawer.Draw(world, analyzer.Iteration);

                result = world.CalcStateType();

                if (result != -1)
                {
                    Console.WriteLine();
                    string stateStr = WorldState.TypeNames[result];
                    Console.WriteLine($"Игра завершена со статусом \"{stateStr}\"");
                }
                else
                {
                    // Waits only while the game continues; after the final state, the loop ends
                    // and control falls through to the closing prompt.
                    Console.ReadKey();
                }
            }
            while (result == -1);

            Console.WriteLine();
            Console.WriteLine("Нажмите любую клавишу, чтобы продолжить...");
            Console.ReadKey();
        }
    }
}
