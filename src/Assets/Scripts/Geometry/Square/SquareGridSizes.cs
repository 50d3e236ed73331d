/*
 * Picks the grid's column and row counts from the puzzle's screen size, plus the column and row
 * shifts that place the shape inside that grid.
 */
using Assets.Scripts.Domain;

namespace Assets.Scripts.Geometry.Square
{
    class SquareGridSizes
    {
        private static readonly GridSize NormalSize = new GridSize { Row = 6 };
        private static readonly GridSize BIG5Size = new GridSize { Col = 6, Row = 7 };
        private static readonly GridSize BIG6Size = new GridSize { Col = 7, Row = 8 };
        private static readonly GridSize BIG7Size = new GridSize { Col = 8, Row = 9 };

        /// <summary>
        /// NORMAL and any unlisted size get 6 rows, with 6 columns for a shape 4 wide and 5 columns
        /// otherwise. The BIG sizes use fixed counts. The shape moves one column in unless it is
        /// wider than 4, and one row down unless it is taller than 4. Example: a NORMAL shape 4
        /// wide and 3 tall gives 6 by 6 with both shifts set to 1.
        /// </summary>
        public static GridSize Get(Puzzle puzzle)
        {
            GridSize size = new GridSize(NormalSize);

            switch (puzzle.screenSize)
            {
                case Puzzle.ScreenSize.NORMAL:
                    size = new GridSize(NormalSize);
                    size.Col = puzzle.getShapeWidth() == 4 ? 6 : 5;
                    size.Row = NormalSize.Row;
                    break;
                case Puzzle.ScreenSize.BIG5:
                    size = new GridSize(BIG5Size);
                    break;
                case Puzzle.ScreenSize.BIG6:
                    size = new GridSize(BIG6Size);
                    break;
                case Puzzle.ScreenSize.BIG7:
                    size = new GridSize(BIG7Size);
                    break;
                default:
                    size = new GridSize()
                    {
                        Col = puzzle.getShapeWidth() == 4 ? 6 : 5,
                        Row = NormalSize.Row
                    };

                    break;
            }
            size.ColShift = puzzle.getShapeWidth() == 4 ? 1 : (puzzle.getShapeWidth() > 4 ? 0 : 1);
            size.RowShift = (puzzle.getShapeHeight() > 4 ? 0 : 1);
            return size;
        }
    }
}
