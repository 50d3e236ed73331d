/*
 * Picks the grid dimensions and the shape offset for a triangle puzzle from its screen size.
 * Normal sizes and BIG5 use 6 columns by 7 rows, and BIG6 and BIG7 each add one column and one
 * row. Puzzles whose name starts with "M_" get zero offsets, so their shape starts at the grid's
 * first column and row.
 */
using System;
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.Scripts.Geometry.Triangle
{
    class TriangleGridSizes
    {
        /// <summary>
        /// An offset of 1 column and 2 rows moves a puzzle's shape inward when BuildBoard places
        /// it.
        /// </summary>
        private static readonly GridSize NormalSize = new GridSize() { Col = 6, Row = 7, ColShift = 1, RowShift = 2 };

        public TriangleGridSizes()
        {

        }

        public static GridSize Get(Puzzle puzzle)
        {
            var size = new GridSize(NormalSize);

            switch (puzzle.screenSize)
            {
                case Puzzle.ScreenSize.NORMAL:
                case Puzzle.ScreenSize.NORMAL_PLUS:
                    // nothing changed
                    break;
                case Puzzle.ScreenSize.BIG5:
                    size = new GridSize() { Col = 6, Row = 7, ColShift = 1, RowShift = 2 };
                    break;
                case Puzzle.ScreenSize.BIG6:
                    size = new GridSize() { Col = 7, Row = 8, ColShift = 1, RowShift = 2 };
                    break;
                case Puzzle.ScreenSize.BIG7:
                    size = new GridSize() { Col = 8, Row = 9, ColShift = 1, RowShift = 2 };
                    break;
                default:
                    size = new GridSize(NormalSize);
                    break;
            }

            if (puzzle.Name.StartsWith("M_"))
            {
                size.ColShift = 0;
                size.RowShift = 0;
            }

            return size;
        }
    }
}
