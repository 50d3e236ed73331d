/*
 * Carries grid dimensions together with their column and row offsets, and maps a puzzle's screen
 * size to the length of one match.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Geometry
{
    /// <summary>
    /// Plain holder; the copy constructor copies all four values.
    /// </summary>
    internal class GridSize
    {
        public GridSize(GridSize size)
        {
            Col = size.Col;
            Row = size.Row;
            ColShift = size.ColShift;
            RowShift = size.RowShift;
        }

        public GridSize()
        {
        }

        public int Col { get; set; }
        public int Row { get; set; }
        public int ColShift { get; set; }
        public int RowShift { get; set; }
    }

    internal class MatchSize
    {
        private const int _defaultSize = 122;

        /// <summary>
        /// NORMAL and NORMAL_PLUS keep the default 122, BIG5 uses 100, BIG6 83 and BIG7 71, so
        /// larger screen-size values give shorter matches.
        /// </summary>
        public static int GetByPuzzle(Puzzle puzzle)
        {
            var matchLength = _defaultSize;
            switch (puzzle.screenSize)
            {
                case Puzzle.ScreenSize.NORMAL:
                    matchLength = _defaultSize;
                    break;
                case Puzzle.ScreenSize.NORMAL_PLUS:
                    matchLength = _defaultSize;
                    break;
                case Puzzle.ScreenSize.BIG5:
                    matchLength = 100;
                    break;
                case Puzzle.ScreenSize.BIG7:
                    matchLength = 71;
                    break;
                case Puzzle.ScreenSize.BIG6:
                    matchLength = 83;
                    break;
                // Any screen size not listed throws ArgumentOutOfRangeException, so a new size
                // value needs its own case here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return matchLength;
        }
    }
}
