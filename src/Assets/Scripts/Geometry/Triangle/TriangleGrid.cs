/*
 * Models a triangular lattice of match slots. Each lattice point can carry up to three matches,
 * drawn at 0°, -60° and -120°, and even rows sit half a match further right than odd rows.
 * BuildBoard must run first: it sizes the grid from the puzzle, centers the board, creates the
 * puzzle's starting matches and draws a place for every allowed slot. OnGridClick turns a
 * board-local click into the nearest (column, row, position) slot and passes it to put.
 * checkTargets counts shapes from the matches that CreateMatch stored in positions and compares
 * the counts with the puzzle's targets.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Geometry.Triangle
{
    public class TriangleGrid : AbstractGrid
    {
        /// <summary>
        /// Largest side length, in matches, that calculateQuadrangles tries for each anchor point.
        /// </summary>
        private static readonly int MAX_EDGE_VALUE = 7;
        /// <summary>
        /// 30° in radians. Its cosine (about 0.866) gives the row height factor, and its sine (0.5)
        /// gives the half-match shift of even rows.
        /// </summary>
        private const double TriangleAngle = Math.PI / 6;
        /// <summary>
        /// Vertical distance between lattice rows, set in BuildBoard. OnGridClick divides by it, so
        /// clicks can only be resolved after the board has been built.
        /// </summary>
        private float _rowHeight;

        public TriangleGrid()
        {
            
        }

        override protected void BuildBoard(Puzzle puzzle)
        {
            _puzzle = puzzle;

            // Grid dimensions depend on the puzzle's screen size, and ColShift and RowShift place
            // the puzzle's shape inside the larger grid.
            GridSize size = TriangleGridSizes.Get(puzzle);
            _col = size.Col;
            _row = size.Row;
            ColShift = size.ColShift;
            RowShift = size.RowShift;
            _gameBoard = BoardView.Instance.GameBoard;
            // Centers the lattice horizontally and raises it by half the grid height, minus the
            // view's vertical shift; e.g. MatchLength 100 and 6 columns give x = -250.
            _gameBoard.transform.localPosition = new UnityEngine.Vector3(-MatchLength * (_col - 1) / 2, MatchLength * (_row - 1)/2 - BoardView.Instance.GameBoardYShift);
            _pos = 3; // 3 directions from each point

            // e.g. MatchLength 100 gives rows about 86.6 units apart.
            _rowHeight = MatchLength * (float)Math.Cos(TriangleAngle);

            // Indexed by column, row and position index. CreateMatch stores every placed match
            // here, and the shape scanners read from it.
            positions = new Array3D<Match>(_col, _row, _pos);

            for (int c = 0; c < _col; c++)
            {
                for (int r = 0; r < _row; r++)
                {
                    // A point's x is the even-row shift plus its column times the match length;
                    // its y becomes more negative as the row grows, so rows run downward.
                    float colShift = getColShift(r, MatchLength);
                    float pX = colShift + c * MatchLength; //width
                    float pY = 0 - r * MatchLength * (float)Math.Cos(TriangleAngle); // 0 -- .. -height

                    // Only cells covered by the puzzle's shape are read; the rest of the grid
                    // starts with no matches.
                    if (c < puzzle.getShapeWidth() && r < puzzle.getShapeHeight())
                    {
                        for (int p = 0; p < _pos; p++)
                        {
                            // The shape is indexed the same way as positions: column, row,
                            // position index.
                            var isMatch = puzzle.Shape.Get(c, r, p);

                            if (isMatch)
                            {
                                _matchesInit++;
                                // The shape's own coordinates are moved by ColShift and RowShift,
                                // so the figure lands inside the grid rather than at its corner.
                                CreateMatch(c + ColShift, r + RowShift, (Position)p, puzzle);
                            }
                        }
                    }

                    // Places are drawn for every allowed slot, whether or not a match sits on it.
                    // The last argument tells whether the slot belongs to the starting figure.
                    if (isRightAllowed(r, c))
                    {
                        DrawRightLine(pX, pY, _gameBoard.transform, PlaceHorizontalPrefabName, isPartOfInitialFigure(c, r, Position.Right));
                    }

                    if (isCenterAllowed(r, c))
                    {
                        DrawCenterLine(pX, pY, _gameBoard.transform, PlaceHorizontalPrefabName, isPartOfInitialFigure(c, r, Position.Vertical_Center));
                    }
                    if (isLeftAllowed(r, c))
                    {
                        DrawLeftLine(pX, pY, _gameBoard.transform, PlaceHorizontalPrefabName, isPartOfInitialFigure(c, r, Position.Horizontal_Left));
                    }
                }
            }
        }

        /// <summary>
        /// Coordinates are truncated to int before BuildPlace. The left slot is rotated -120°, the
        /// center slot -60° and the right slot 0°, the same angles CreateMatch gives real matches.
        /// </summary>
        public static void DrawLeftLine(float pX, float pY, UnityEngine.Transform parent, string prefab, bool isPartOfShape = false)
        {
            BoardView.Instance.Grid.BuildPlace((int)pX, (int)pY, -120, isPartOfShape);
        }

        public static void DrawCenterLine(float pX, float pY, UnityEngine.Transform parent, string prefab, bool isPartOfShape = false)
        {
            BoardView.Instance.Grid.BuildPlace((int)pX, (int)pY, -60, isPartOfShape);
        }

        public static void DrawRightLine(float pX, float pY, UnityEngine.Transform parent, string prefab, bool isPartOfShape = false)
        {
            BoardView.Instance.Grid.BuildPlace((int)pX, (int)pY, 0, isPartOfShape);
        }

        /// <summary>
        /// Spawns a pooled sprite of the given width at the point and turns it -120° about z. The
        /// center variant turns -60°, and the right variant keeps the pooled object's rotation.
        /// </summary>
        public static void DrawLeftLineHS(float pX, float pY, UnityEngine.Transform parent, string prefab, int matchLength)
        {
            UnityEngine.GameObject match = PoolManager.Instance.SpawnAndSet(prefab, parent, new UnityEngine.Vector3(pX, pY), matchLength);
            match.transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, -120f);
        }

        public static void DrawCenterLineHS(float pX, float pY, UnityEngine.Transform parent, string prefab, int matchLength)
        {
            UnityEngine.GameObject match = PoolManager.Instance.SpawnAndSet(prefab, parent, new UnityEngine.Vector3(pX, pY), matchLength);
            match.transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, -60f);
        }

        public static void DrawRightLineHS(float pX, float pY, UnityEngine.Transform parent, string prefab, int matchLength)
        {
            PoolManager.Instance.SpawnAndSet(prefab, parent, new UnityEngine.Vector3(pX, pY), matchLength);
        }

        /// <summary>
        /// Works in board-local coordinates with rows running downward, so the absolute value of y
        /// gives the depth below the board's top.
        /// </summary>
        public override void OnGridClick(UnityEngine.Vector2 mousePosition)
        {
            float pX = mousePosition.x;
            float pY = Math.Abs(mousePosition.y);
            // indX counts half-match widths, so two steps make one column, and indY counts row
            // bands. The remainders shiftX and shiftY are truncated to whole units.
            int indX = (int)(pX / (MatchLength / 2));
            int shiftX = (int)(pX % (MatchLength / 2));
            int indY = (int)(pY / _rowHeight);
            int shiftY = (int)(pY % _rowHeight);
            // pLeft is the length along a 30° slant down to depth shiftY. From it, pCenter = pLeft
            // / 2 and pRight = MatchLength / 2 - pLeft / 2 are the horizontal offsets, inside the
            // half-cell, of the two slanted lines at that depth.
            float pLeft = (float)(shiftY / Math.Cos(TriangleAngle));
            float pRight = (MatchLength - pLeft) / 2;
            float pCenter = MatchLength / 2 - pRight;
            Position? position;
            float pX_norm;
            float shiftYNorm;

            // Each branch compares the horizontal distance to the nearby slanted line with the
            // vertical distance to the nearer horizontal line and picks the closer line. The
            // parity of the row band and of the half-column decides which slant crosses this
            // half-cell.
            if (isEven(indY))
            {
                if (isEven(indX))
                {
                    //clicked to the right
                    pX_norm = Math.Abs(pRight - shiftX);

                    // In the upper half of the band the nearer horizontal line is the band's top
                    // edge; in the lower half it is the bottom edge, which belongs to the next
                    // row.
                    if (shiftY < _rowHeight / 2)
                    {
                        shiftYNorm = shiftY;

                        if (pX_norm < shiftYNorm)
                        {
                            position = Position.Horizontal_Left;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                        indX = pX_norm < shiftYNorm ? indX : indX - 2;
                    }
                    else
                    {
                        shiftYNorm = _rowHeight - shiftY;

                        if (pX_norm < shiftYNorm)
                        {
                            position = Position.Horizontal_Left;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                        // When the horizontal line wins in the lower half, indY + 1 selects the
                        // next row, whose top edge that line is. The indX ± 2 adjustments move
                        // exactly one column, because indX counts half-widths.
                        indY = pX_norm < shiftYNorm ? indY : indY + 1;
                    }
                }
                else
                {
                    //clicked to the left
                    pCenter = Math.Abs(pCenter - shiftX);

                    if (shiftY < _rowHeight / 2)
                    {
                        shiftYNorm = shiftY;

                        if (pCenter < shiftYNorm)
                        {
                            position = Position.Vertical_Center;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                    }
                    else
                    {
                        shiftYNorm = _rowHeight - shiftY;

                        if (pCenter < shiftYNorm)
                        {
                            position = Position.Vertical_Center;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                        indY = pCenter < shiftYNorm ? indY : indY + 1;
                    }
                }
            }
            else // center line
            {
                if (isEven(indX))
                {
                    //clicked to the right
                    pCenter = Math.Abs(pCenter - shiftX);

                    if (shiftY < _rowHeight / 2)
                    {
                        shiftYNorm = shiftY;

                        if (pCenter < shiftYNorm)
                        {
                            position = Position.Vertical_Center;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                    }
                    else
                    {
                        shiftYNorm = _rowHeight - shiftY;

                        if (pCenter < shiftYNorm)
                        {
                            position = Position.Vertical_Center;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                        indY = pCenter < shiftYNorm ? indY : indY + 1;
                        indX = pCenter < shiftYNorm ? indX : indX - 2;
                    }

                }
                else
                {
                    //clicked to the left
                    pX_norm = Math.Abs(pRight - shiftX);

                    if (shiftY < _rowHeight / 2)
                    {
                        shiftYNorm = shiftY;

                        if (pX_norm < shiftYNorm)
                        {
                            position = Position.Horizontal_Left;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                        indX = pX_norm < shiftYNorm ? indX + 2 : indX;
                    }
                    else
                    {
                        shiftYNorm = _rowHeight - shiftY;

                        if (pX_norm < shiftYNorm)
                        {
                            position = Position.Horizontal_Left;
                        }
                        else
                        {
                            position = Position.Right;
                        }
                        indX = pX_norm < shiftYNorm ? indX + 2 : indX;
                        indY = pX_norm < shiftYNorm ? indY : indY + 1;
                    }
                }
            }

            // Two half-widths make one column, e.g. indX 5 gives column 2.
            int col = indX / 2;

            // Clicks outside the grid are ignored. position always has a value here, because every
            // branch above assigns it.
            if (col < _col && indY < _row && col >= 0 && indY >= 0)
            {
                put(col, indY, position.Value);
            }
        }

        override protected bool checkTargets()
        {
            // Shared across shape types, so a match that forms both a triangle and a quadrangle is
            // counted once in the total passed to checkMatchesNumber.
            HashSet<Match> usedMatches = new HashSet<Match>();

            foreach (KeyValuePair<Puzzle.ShapeType, int> kvp in _puzzle.Targets)
            {
                bool isShapeTargetComplete = true;

                // Shape types other than these three leave isShapeTargetComplete true. The first
                // type whose count differs from its target ends the check with false.
                switch (kvp.Key)
                {
                    case Puzzle.ShapeType.TRIANGLE:
                        // Passing false makes calculateShapes try triangle sides 1 to 4.
                        Result resTriangles = calculateShapes(false);
                        isShapeTargetComplete = resTriangles.shapes == kvp.Value;
                        usedMatches.UnionWith(resTriangles.usedMatches);
                        break;
                    case Puzzle.ShapeType.HEXAGON:
                        Result resHexagons = calculateHexagons();
                        isShapeTargetComplete = resHexagons.shapes == kvp.Value;
                        usedMatches.UnionWith(resHexagons.usedMatches);
                        break;
                    case Puzzle.ShapeType.QUADRANGLE:
                        Result resQuads = calculateQuadrangles();
                        isShapeTargetComplete = resQuads.shapes == kvp.Value;
                        usedMatches.UnionWith(resQuads.usedMatches);
                        break;
                }

                if (!isShapeTargetComplete)
                {
                    return false;
                }
            }

            // A GameModeValue of -1 accepts any number of moves; otherwise moves must equal it
            // exactly.
            return checkMatchesNumber(usedMatches.Count) && (moves == _puzzle.GameModeValue || _puzzle.GameModeValue == -1);
        }

        /// <summary>
        /// Each hit, counted per anchor, size and direction, adds one shape, so one match can
        /// belong to several counted triangles.
        /// </summary>
        override protected Result calculateShapes(bool isEqualShapes)
        {
            int shapes = 0;
            HashSet<Match> usedMatches = new HashSet<Match>();

            // Anchors stop one short of the last column and the last row.
            for (int col = 0, maxCol = _col - 1; col < maxCol; col++)
            {
                for (int row = 0, maxRow = _row - 1; row < maxRow; row++)
                {
                    // With isEqualShapes only side 1 is tried; otherwise sides 1 to 4 are tried.
                    int maxEdge = isEqualShapes ? 1 : 4;

                    for (int edge = 1; edge <= maxEdge; edge++)
                    {
                        HashSet<Match> isTopHugeTriangle = isThereAHugeTopTriangle(col, row, edge);
                        if (isTopHugeTriangle.Count != 0)
                        {
                            shapes++;
                            usedMatches.UnionWith(isTopHugeTriangle);
                        }

                        HashSet<Match> isBottomHugeTriangle = isThereAHugeBottomTriangle(col, row, edge);
                        if (isBottomHugeTriangle.Count != 0)
                        {
                            shapes++;
                            usedMatches.UnionWith(isBottomHugeTriangle);
                        }
                    }
                }
            }

            return new Result(shapes, usedMatches);
        }

        /// <summary>
        /// Tries anchors in every column and in all rows but the last, each side from 1 to
        /// MAX_EDGE_VALUE, and three orientations. Each hit adds one shape and merges its matches
        /// into the union.
        /// </summary>
        public Result calculateQuadrangles()
        {
            int shapes = 0;
            HashSet<Match> usedMatches = new HashSet<Match>();

            for (int col = 0, maxCol = _col; col < maxCol; col++)
            {
                for (int row = 0, maxRow = _row - 1; row < maxRow; row++)
                {
                    for (int edge = 1; edge <= MAX_EDGE_VALUE; edge++)
                    {
                        // if (col, row) is top quad corner
                        HashSet<Match> isTopQuad = isThereATopQuadrangle(col, row, edge);
                        if (isTopQuad.Count != 0)
                        {
                            usedMatches.UnionWith(isTopQuad);
                            shapes++;
                        }

                        HashSet<Match> isBottomQuad = isThereABottomQuadrangle(col, row, edge);
                        if (isBottomQuad.Count != 0)
                        {
                            usedMatches.UnionWith(isBottomQuad);
                            shapes++;
                        }

                        HashSet<Match> isBottom2Quad = isThereABottom2Quadrangle(col, row, edge);
                        if (isBottom2Quad.Count != 0)
                        {
                            usedMatches.UnionWith(isBottom2Quad);
                            shapes++;
                        }
                    }
                }
            }

            return new Result(shapes, usedMatches);
        }

        /// <summary>
        /// Looks for a triangle whose two sides start at point (x, y): one built from position-0
        /// matches and one from position-1 matches. The closing side of position-2 matches lies on
        /// row y + edge.
        /// </summary>
        private HashSet<Match> isThereAHugeTopTriangle(int x, int y, int edge)
        {
            var list = new HashSet<Match>();
            // r is the row's parity. The integer halves (c + r) / 2 shift the column every second
            // row, following the half-match stagger between even and odd rows.
            int r = isEven(y) ? 0 : 1;

            for (var c = 0; c < edge; c++)
            {
                // e.g. edge 2, x 3, y even: for c = 0 it reads (3, y, 0), (3, y, 1) and (2, y + 2,
                // 2); for c = 1 it reads (3, y + 1, 0), (4, y + 1, 1) and (3, y + 2, 2).
                var firstLine = getMatchSafe((x - ((c + r) / 2)), (y + c), 0);
                var secondLine = getMatchSafe((x + (c + 1 - r) / 2), (y + c), 1);
                var thirdLine = getMatchSafe((x - ((edge + r) / 2) + c), (y + edge), 2);

                if (firstLine != null && thirdLine != null && secondLine != null)
                {
                    list.Add(firstLine);
                    list.Add(secondLine);
                    list.Add(thirdLine);
                }
                else
                {
                    // Any missing segment rejects the whole shape. An empty set is the "not found"
                    // result that callers test with Count.
                    return new HashSet<Match>();
                }
            }

            // A found triangle yields 3 × edge matches.
            return list;
        }

        /// <summary>
        /// The first two sides start at (x, y), as in the top triangle. Two more sides, a
        /// position-1 side and a position-0 side, cover rows y + edge to y + 2·edge - 1 and close a
        /// four-sided figure of 4 × edge matches.
        /// </summary>
        private HashSet<Match> isThereATopQuadrangle(int x, int y, int edge)
        {
            var list = new HashSet<Match>();
            int r = isEven(y) ? 0 : 1;

            for (var c = 0; c < edge; c++)
            {
                var firstLine = getMatchSafe((x - ((c + r) / 2)), (y + c), 0);
                var secondLine = getMatchSafe((x + (c + 1 - r) / 2), (y + c), 1);

                var leftSide = getMatchSafe((x - ((edge - c + r) / 2)), (y + (c + edge)), 1);
                var rightSide = getMatchSafe((x + (edge - c + (1 - r)) / 2), (y + c + edge), 0);

                if (firstLine != null && leftSide != null && secondLine != null && rightSide != null)
                {
                    list.Add(firstLine);
                    list.Add(secondLine);
                    list.Add(leftSide);
                    list.Add(rightSide);
                }
                else
                {
                    return new HashSet<Match>();
                }
            }

            return list;
        }

        /// <summary>
        /// The four sides are: a position-1 side running down from (x, y), a position-2 side along
        /// row y, a second position-1 side starting edge columns to the right, and a position-2
        /// side on row y + edge.
        /// </summary>
        private HashSet<Match> isThereABottomQuadrangle(int x, int y, int edge)
        {
            var list = new HashSet<Match>();

            int r = isEven(y) ? 0 : 1;

            for (var c = 0; c < edge; c++)
            {
                var firstLine = getMatchSafe((x + (c + 1 - r) / 2), (y + c), 1);
                var secondLine = getMatchSafe((x + c), y, 2);

                var leftSide = getMatchSafe((x + edge + (c + 1 - r) / 2), (y + c), 1);
                var rightSide = getMatchSafe((x + (edge + 1 - r) / 2 + c), (y + edge), 2);

                if (firstLine != null && secondLine != null && leftSide != null && rightSide != null)
                {
                    list.Add(firstLine);
                    list.Add(leftSide);
                    list.Add(secondLine);
                    list.Add(rightSide);
                }
                else
                {
                    return new HashSet<Match>();
                }
            }

            return list;
        }

        /// <summary>
        /// Mirrors the bottom quadrangle with position-0 sides: a position-2 side along row y, a
        /// position-0 side down from (x, y), another starting edge columns to the right, and a
        /// position-2 side on row y + edge.
        /// </summary>
        private HashSet<Match> isThereABottom2Quadrangle(int x, int y, int edge)
        {
            var list = new HashSet<Match>();

            int r = isEven(y) ? 0 : 1;

            for (var c = 0; c < edge; c++)
            {
                var firstLine = getMatchSafe((x + c), y, 2);
                var secondLine = getMatchSafe((x - ((c + r) / 2)), (y + c), 0);

                var leftSide = getMatchSafe((x + edge - (c + r) / 2), (y + c), 0);
                var rightSide = getMatchSafe((x - (edge + r) / 2 + c), (y + edge), 2);

                if (secondLine != null && firstLine != null && leftSide != null && rightSide != null)
                {
                    list.Add(secondLine);
                    list.Add(leftSide);
                    list.Add(firstLine);
                    list.Add(rightSide);
                }
                else
                {
                    return new HashSet<Match>();
                }
            }

            return list;
        }

        /// <summary>
        /// Looks for a triangle whose position-2 base runs along row y from column x. A position-1
        /// side goes down from (x, y) and a position-0 side goes down from (x + edge, y), and the
        /// two sides meet edge rows below.
        /// </summary>
        private HashSet<Match> isThereAHugeBottomTriangle(int x, int y, int edge)
        {
            var list = new HashSet<Match>();
            int r = isEven(y) ? 0 : 1;

            for (var c = 0; c < edge; c++)
            {
                var firstLine = getMatchSafe((x + (c + 1 - r) / 2), (y + c), 1);
                var secondLine = getMatchSafe((x + edge - (c + r) / 2), (y + c), 0);
                var thirdLine = getMatchSafe((x + c), y, 2);
                if (firstLine != null && thirdLine != null && secondLine != null)
                {
                    list.Add(firstLine);
                    list.Add(secondLine);
                    list.Add(thirdLine);
                }
                else
                {
                    return new HashSet<Match>();
                }
            }

            return list;
        }

        /// <summary>
        /// Looks for a hexagon with position-2 sides on rows y and y + 2·edge. It has two slanted
        /// sides on each flank, one over rows y to y + edge - 1 and one over the following edge
        /// rows, giving 6 × edge matches when found.
        /// </summary>
        private HashSet<Match> isThereAHexagon(int x, int y, int edge)
        {
            var list = new HashSet<Match>();
            int r = isEven(y) ? 0 : 1;

            for (var c = 0; c < edge; c++)
            {
                var firstLine = getMatchSafe((x + c), y, 2);
                var secondLine = getMatchSafe((x + edge + (c + 1 - r) / 2), (y + c), 1);
                var firstLeftSide = getMatchSafe((x + edge + (edge - c + (1 - r)) / 2), (y + c + edge), 0);

                var thirdLine = getMatchSafe((x + c), (y + 2 * edge), 2);

                var secondLeftSide = getMatchSafe((x - (edge - c + r) / 2), (y + (c + edge)), 1);
                var firstRightSide = getMatchSafe((x - (c + r) / 2), (y + c), 0);

                if (firstLine != null && thirdLine != null && secondLine != null && firstRightSide != null
                     && firstLeftSide != null && secondLeftSide != null)
                {
                    list.Add(firstLine);
                    list.Add(secondLine);
                    list.Add(firstLeftSide);
                    list.Add(thirdLine);
                    list.Add(secondLeftSide);
                    list.Add(firstRightSide);
                }
                else
                {
                    return new HashSet<Match>();
                }
            }

            return list;
        }

        /// <summary>
        /// Positions other than the three handled here are not checked and count as inside.
        /// </summary>
        override protected bool isInsideGrid(int col, int row, Position position)
        {
            switch (position)
            {
                case Position.Right:
                    if (!isRightAllowed(row, col))
                    {
                        return false;
                    }
                    break;
                case Position.Vertical_Center:
                    if (!isCenterAllowed(row, col))
                    {
                        return false;
                    }
                    break;
                case Position.Horizontal_Left:
                    if (!isLeftAllowed(row, col))
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// A slot forbidden by the direction rules is dropped silently: no object is built and
        /// positions is left unchanged.
        /// </summary>
        override public void CreateMatch(int col, int row, Position position, Puzzle puzzle)
        {
            Match match = new Match
            {
                isSelected = false,
                column = col,
                row = row,
                position = position
            };

            switch (match.position)
            {
                case Position.Right:
                    if (!isRightAllowed(match.getRow(), match.getColumn()))
                    {
                        return;
                    }
                    break;
                case Position.Vertical_Center:
                    if (!isCenterAllowed(match.getRow(), match.getColumn()))
                    {
                        return;
                    }
                    break;
                case Position.Horizontal_Left:
                    if (!isLeftAllowed(match.getRow(), match.getColumn()))
                    {
                        return;
                    }
                    break;
            }

            float colShift = getColShift(match.getRow(), MatchLength);

            // Uses the same pixel layout BuildBoard uses for places, so a match lands on its
            // place. The angle is -60 for center, -120 for left and 0 otherwise.
            var matchGameObject = BuildMatch(
                (int)(colShift + col * MatchLength),
                (int)(-row * _rowHeight),
                position == Position.Vertical_Center ? -60 : position == Position.Horizontal_Left ? -120 : 0
                );

            match.GameObject = matchGameObject;
            positions.Set(match.getColumn(), match.getRow(), (int)match.getPosition(), match);
        }

        /// <summary>
        /// e.g. length 100 gives 50 on even rows and 0 on odd rows.
        /// </summary>
        public static float getColShift(int row, float length)
        {
            return isEven(row) ? (float)(length * Math.Sin(TriangleAngle)) : 0;
        }

        /// <summary>
        /// Left slots exist on every row but the last. Odd rows lose column 0 and even rows lose
        /// the last column, so on row 1 column 0 is refused.
        /// </summary>
        private bool isLeftAllowed(int row, int column)
        {
            bool isHorizontalBorders = isEven(row) || column != 0;

            bool isRightBotSquare = isEven(row) && isLastColumn(column);
            return !isLastRow(row) && isHorizontalBorders && !isRightBotSquare;
        }

        /// <summary>
        /// Center slots need both a row below and a column to the right, so the last row and the
        /// last column have none.
        /// </summary>
        private bool isCenterAllowed(int row, int column)
        {
            return !isLastRow(row) && !isLastColumn(column);
        }

        /// <summary>
        /// Even rows are shifted half a match right and fit one fewer horizontal match. On even
        /// rows both the last and the second-to-last column are refused; on odd rows only the last
        /// is.
        /// </summary>
        private bool isRightAllowed(int row, int column)
        {
            return !(isLastColumn(column)) && !(isEven(row) && isLastColumn(column + 1));
        }

        /// <summary>
        /// % keeps the sign of the left operand, but every even number, negative ones too, gives 0,
        /// so -2 counts as even and -3 does not.
        /// </summary>
        private static bool isEven(int number)
        {
            return number % 2 == 0;
        }
    }
}
