/*
 * Lays out a rectangular board of match slots, two per cell, and places a puzzle's shape on it. It
 * also turns taps and the matches on the board into moves and win checks. BuildBoard takes the
 * size and shifts from SquareGridSizes and centres the board object. For each cell it then loads
 * any shape matches through CreateMatch and draws a place for each allowed slot. OnGridClick maps
 * a tap to the nearest slot and passes it to put when IsItSafe allows, while checkTargets counts
 * complete squares through calculateShapes and compares moves with the puzzle's limit.
 */
using Assets.Scripts.Domain;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Geometry.Square
{
    public class SquareGrid : AbstractGrid
    {
        /// <summary>
        /// Centres the board on its object: with MatchLength 100, 5 columns and 6 rows, the board
        /// sits at (-200, 250 - GameBoardYShift). positions is reallocated before the loop, so
        /// loadPuzzle writes into an empty array, and each cell gets its matches before its places
        /// are drawn.
        /// </summary>
        protected override void BuildBoard(Puzzle puzzle)
        {
            _puzzle = puzzle;
            GridSize size = SquareGridSizes.Get(puzzle);
            _col = size.Col;
            _row = size.Row;
            ColShift = size.ColShift;
            RowShift = size.RowShift;

            _gameBoard = BoardView.Instance.GameBoard;
            _gameBoard.transform.localPosition = new Vector3(
                -MatchLength * (_col - 1) / 2,
                MatchLength * (_row - 1) / 2 - BoardView.Instance.GameBoardYShift);
            _puzzle = puzzle;
            // There are two slots per cell, so the Position values 0 and 1 index the third
            // dimension of positions.
            _pos = 2;
            positions = new Array3D<Match>(_col, _row, _pos);
            for (int column = 0; column < _col; column++)
            {
                for (int row = 0; row < _row; row++)
                {
                    loadPuzzle(_puzzle, column, row);
                    DrawLines(column, row);
                }
            }
        }

        /// <summary>
        /// Draws a place for every slot the edge rules allow, each flagged by
        /// isPartOfInitialFigure, which NumbersGrid overrides with its mask.
        /// </summary>
        private void DrawLines(int col, int row)
        {
            if (isHorizontalAllowed(col, row))
            {
                DrawHorizontalLine(col, row, _gameBoard.transform, MatchLength, _row, PlaceHorizontalPrefabName,
                    isPartOfInitialFigure(col, row, Position.Horizontal_Left));
            }
            if (isVerticalAllowed(col, row))
            {
                DrawVerticalLine(col, row, _gameBoard.transform, MatchLength, _row, PlaceHorizontalPrefabName,
                    isPartOfInitialFigure(col, row, Position.Vertical_Center));
            }
        }


        /// <summary>
        /// Rotation -90 marks a vertical place, while the horizontal helper below passes 0. Both go
        /// through the current grid's BuildPlace.
        /// </summary>
        private static void DrawVerticalLine(int col, int row, Transform parent, int length, int maxRow,
            string prefab, bool isPartOfShape = false)
        {
            BoardView.Instance.Grid.BuildPlace(col * length, maxRow - row * length, -90, isPartOfShape);
        }

        private static void DrawHorizontalLine(int col, int row, Transform parent, int length, int maxRow,
            string prefab, bool isPartOfShape = false)
        {
            BoardView.Instance.Grid.BuildPlace(col * length, maxRow - row * length, 0, isPartOfShape);
        }


        /// <summary>
        /// Spawns a pooled prefab and turns it -90 degrees about z to stand it upright. The
        /// horizontal variant below keeps the rotation it spawned with.
        /// </summary>
        public static void DrawVerticalLineHS(int col, int row, Transform parent, int length, int maxRow,
            string prefab, int matchLength)
        {
            GameObject match = PoolManager.Instance.SpawnAndSet(prefab, parent,
                new Vector3(col * length, maxRow - row * length), matchLength);
            match.transform.localEulerAngles = new Vector3(0, 0, -90);
        }

        public static void DrawHorizontalLineHS(int col, int row, Transform parent, int length, int maxRow,
            string prefab, int matchLength)
        {
            PoolManager.Instance.SpawnAndSet(prefab,
                parent, new Vector3(col * length, maxRow - row * length), matchLength);
        }

        /// <summary>
        /// Rejects verticals on the last row and horizontals on the last column. Any other Position
        /// value passes.
        /// </summary>
        protected override bool isInsideGrid(int col, int row, Position position)
        {
            switch (position)
            {
                case Position.Vertical_Center:
                    if (!isVerticalAllowed(col, row))
                        return false;
                    break;
                case Position.Horizontal_Left:
                    if (!isHorizontalAllowed(col, row))
                        return false;
                    break;
            }
            return true;
        }

        public override void OnGridClick(Vector2 mousePosition)
        {
            float tapX = mousePosition.x;
            // Board rows run down in negative y, since matches sit at -row * MatchLength, so the
            // tap y is negated, so a tap above the board never mirrors into a lower row.
            float tapY = -mousePosition.y;

            // Integer division gives the cell, and the remainder gives the distance into it. A tap
            // left of the origin truncates to column 0 with a negative startX.
            int matchCol = (int)(tapX / MatchLength);
            int startX = (int)(tapX % MatchLength);

            int matchRow = (int)(tapY / MatchLength);
            int startY = (int)(tapY % MatchLength);

            bool col_inc = false;
            bool row_inc = false;

            // After these two steps, startX and startY hold the distance to the nearest grid line
            // on each axis, at most half a length. Each flag records whether that nearest line is
            // the next one.
            if (startX > MatchLength / 2)
            {
                col_inc = true;
                startX = MatchLength - startX;
            }

            if (startY > (MatchLength / 2))
            {
                row_inc = true;
                startY = MatchLength - startY;
            }

            // Ties go to Vertical_Center, and only the chosen position's axis takes the increment.
            // For example, with MatchLength 100 a tap at (130, -240) gives startX 30 and startY
            // 40, so Vertical_Center at column 1, row 2.
            Position position = (startX > startY)
                ? Position.Horizontal_Left
                : Position.Vertical_Center;
            switch (position)
            {
                case Position.Vertical_Center:
                    matchCol = col_inc ? matchCol + 1 : matchCol;
                    break;
                case Position.Horizontal_Left:
                    matchRow = row_inc ? matchRow + 1 : matchRow;
                    break;
            }
            Debug.Log("ON GRID CLICK: Row: " + matchRow + " Column: " + matchCol + " Position: " + position);
            // Taps on slots that fail IsItSafe are ignored.
            if (IsItSafe(matchCol, matchRow, (int)position))
            {
                put(matchCol, matchRow, position);
            }
        }

        /// <summary>
        /// Only SQUARE targets are tested, so entries of other shape types pass, and the first
        /// square count that differs from its target fails at once. Otherwise the union of matches
        /// used by the squares goes to checkMatchesNumber, and moves must equal GameModeValue
        /// unless GameModeValue is -1. With no targets, the union is empty and its count is 0.
        /// </summary>
        protected override bool checkTargets()
        {
            HashSet<Match> usedMatches = new HashSet<Match>();
            foreach (KeyValuePair<Puzzle.ShapeType, int> entry in _puzzle.Targets)
            {
                bool isShapeTargetComplete = true;
                if (entry.Key == Puzzle.ShapeType.SQUARE)
                {
                    var target = calculateShapes(false);
                    isShapeTargetComplete = target.shapes == entry.Value;
                    usedMatches.UnionWith(target.usedMatches);
                }
                if (!isShapeTargetComplete)
                {
                    return false;
                }
            }
            return checkMatchesNumber(usedMatches.Count)
                && (moves == _puzzle.GameModeValue || _puzzle.GameModeValue == -1);
        }

        /// <summary>
        /// Tries every corner from (0,0) to (_col-2, _row-2) with edges 1 to 5, or only edge 1 when
        /// isEqualShapes is true. Each complete square adds one, and nested squares count
        /// separately. Example: a 2 by 2 block built from 12 matches gives 4 unit squares plus 1 of
        /// edge 2, so 5 shapes and 12 used matches.
        /// </summary>
        protected override Result calculateShapes(bool isEqualShapes)
        {
            int shapes = 0;
            HashSet<Match> usedMatches = new HashSet<Match>();
            for (int ci = _col - 1, x = 0; x < ci; x++)
            {
                for (int cj = _row - 1, y = 0; y < cj; y++)
                {
                    int maxEdge = isEqualShapes ? 1 : 5;
                    for (int e = 1; e <= maxEdge; e++)
                    {
                        var res = isThereAHugeSquare(x, y, e);
                        if (res.Count != 0)
                        {
                            shapes++;
                            usedMatches.UnionWith(res);
                        }
                    }
                }
            }
            return new Result(shapes, usedMatches);
        }

        /// <summary>
        /// Step i checks one match on each side: top at (x+i, y), left at (x, y+i), bottom at (x+i,
        /// y+edge) and right at (x+edge, y+i). Any gap returns an empty set, which the caller reads
        /// as no square. Otherwise the set holds all 4*edge side matches.
        /// </summary>
        private HashSet<Match> isThereAHugeSquare(int x, int y, int edge)
        {
            HashSet<Match> points = new HashSet<Match>();
            for (int i = 0; i < edge; i++)
            {
                Match h1 = getMatchSafe(x + i, y, (int)Position.Horizontal_Left);
                Match v1 = getMatchSafe(x, y + i, (int)Position.Vertical_Center);
                Match h2 = getMatchSafe(x + i, y + edge, (int)Position.Horizontal_Left);
                Match v2 = getMatchSafe(x + edge, y + i, (int)Position.Vertical_Center);
                if (h1 == null || v1 == null || h2 == null || v2 == null)
                {
                    return new HashSet<Match>();
                }
                else
                {
                    points.Add(h1);
                    points.Add(v1);
                    points.Add(h2);
                    points.Add(v2);
                }
            }
            return points;
        }

        private void loadPuzzle(Puzzle puzzle, int column, int row)
        {
            // Cells beyond the shape's width or height stay empty. The shape is placed at ColShift
            // and RowShift, and shape slot n becomes a match at Position n.
            if (column >= puzzle.getShapeWidth() || row >= puzzle.getShapeHeight())
            {
                return;
            }
            for (int pos = 0; pos < _pos; pos++)
            {
                if (puzzle.Shape.Get(column, row, pos))
                {
                    // _matchesInit counts each match that the shape starts with.
                    _matchesInit++;
                    CreateMatch(column + ColShift,
                        row + RowShift,
                        (Position)pos,
                        puzzle);
                }
            }
        }

        public override void CreateMatch(int col, int row, Position position, Puzzle puzzle)
        {
            MonoBehaviour.print(string.Empty + col + " " + row);
            // Matches sit at (col*MatchLength, -row*MatchLength), and verticals are turned -90.
            // The new Match replaces whatever positions held at that column, row and Position.
            GameObject match = BuildMatch(col * MatchLength, -row * MatchLength, position.Equals(Position.Vertical_Center) ? -90 : 0);
            Match m = new Match
            {
                GameObject = match,
                isSelected = false,
                column = col,
                row = row,
                position = position
            };
            positions.Set(m.getColumn(), m.getRow(), (int)m.getPosition(), m);
        }


        /// <summary>
        /// The square check reads a vertical at (x, y) as the side between rows y and y+1, so no
        /// vertical starts on the last row. Likewise a horizontal needs a next column.
        /// </summary>
        private bool isVerticalAllowed(int column, int row)
        {
            return !isLastRow(row);
        }

        private bool isHorizontalAllowed(int column, int row)
        {
            return !isLastColumn(column);
        }
    }
}
