using System.Linq;

namespace ProbAstimator
{
    public class WorldState
    {
        public static readonly string[] TypeNames = { "Вымирание", "Стабильное состояние", "Цикл" };

        bool[,] cells;

        public WorldState(int width, int height)
        {
            cells = new bool[width, height];
        }

        public int Width
        {
            get { return cells.GetLength(0); }
        }

        public int Height
        {
            get { return cells.GetLength(1); }
        }

        public WorldState Previous { get; set; }

        /// <summary>
        /// A cell outside the field reads as dead.
        /// </summary>
        public bool this[int x, int y]
        {
            get { return x >= 0 && y >= 0 && x < Width && y < Height && cells[x, y]; }
            set { cells[x, y] = value; }
        }

        /// <summary>
        /// -1 while the game goes on, else an index into TypeNames: 0 when no cell is alive, 1 when
        /// the cells are those of Previous, 2 when they are those of an earlier state.
        /// </summary>
        public int CalcStateType()
        {
            if (!cells.Cast<bool>().Contains(true))
            {
                return 0;
            }
            if (Previous != null && SameCells(Previous))
            {
                return 1;
            }

            for (WorldState state = Previous?.Previous; state != null; state = state.Previous)
            {
                if (SameCells(state))
                {
                    return 2;
                }
            }

            return -1;
        }

        bool SameCells(WorldState other)
        {
            return cells.Cast<bool>().SequenceEqual(other.cells.Cast<bool>());
        }
    }
}
