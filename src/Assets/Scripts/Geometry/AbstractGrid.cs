/*
 * Holds the board logic shared by the match-puzzle grids. A subclass lays out the board in
 * BuildBoard, while this class turns clicks into board coordinates, moves matches between the grid
 * and a stack of free matches, counts moves and decides when the puzzle is won. Build must run
 * first, because it sets MatchLength and the prefab names and, in ADD mode, fills the stack. Each
 * put either lifts a match from the grid onto matchStack or pops one from it into an empty slot,
 * then calls checkWinState. checkWinState tests targets, shape counts, hexagon counts or stored
 * solution patterns, depending on the puzzle. The positions array, the stack and the move counters
 * are the state these steps share.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.Scripts.Geometry
{
    public abstract class AbstractGrid
    {
        /// <summary>
        /// Offsets between grid coordinates and puzzle coordinates; isPartOfInitialFigure subtracts
        /// them before asking the puzzle.
        /// </summary>
        protected int ColShift;
        protected int RowShift;
        /// <summary>
        /// _col, _row and _pos are the bounds of positions on its three axes, and every safe lookup
        /// checks coordinates against them.
        /// </summary>
        protected int _col;
        protected GameObject _gameBoard;
        protected int _matchesInit;
        protected int _pos;
        protected Puzzle _puzzle;
        protected int _row;
        /// <summary>
        /// matchesMoved counts lifted matches of the initial figure and is capped by GameModeValue
        /// in put; moves feeds the win check and the moves text. Both go back down when a match
        /// returns onto the initial figure.
        /// </summary>
        protected int matchesMoved;
        protected int moves;
        protected Array3D<Match> positions;
        /// <summary>
        /// Free matches the player holds: put pushes lifted matches here and getMatch pops them for
        /// placement.
        /// </summary>
        protected Stack<Match> matchStack = new Stack<Match>();
        /// <summary>
        /// Largest hexagon edge, in matches, that calculateHexagons tries.
        /// </summary>
        private readonly int MAX_EDGE_VALUE = 7;

        /// <summary>
        /// Length of one match in board units, set from the puzzle's screen size in PreBuild and
        /// used for sprite widths and click bounds.
        /// </summary>
        protected int MatchLength { get; private set; }
        /// <summary>
        /// Prefab names used by BuildPlace and BuildMatch, fixed in PreBuild.
        /// </summary>
        public string PlaceHorizontalPrefabName { get; private set; }
        public string MatchHorizontalPrefabName { get; private set; }

        public Array3D<Match> Positions
        {
            get { return positions; }
        }

        /// <summary>
        /// The order matters: BuildBoard relies on MatchLength and the prefab names set in
        /// PreBuild. AfterBuild reads _puzzle, which neither PreBuild nor AfterBuild assigns, so
        /// BuildBoard has to set it.
        /// </summary>
        public void Build(Puzzle puzzle)
        {
            PreBuild(puzzle);
            BuildBoard(puzzle);
            AfterBuild();
        }

        private void AfterBuild()
        {
            // In ADD mode the player starts with GameModeValue fresh matches on the stack; e.g. a
            // value of 3 pushes three, and the moves text reads 3/3.
            if (_puzzle.gameMode == Puzzle.GameMode.ADD)
            {
                moves = _puzzle.GameModeValue;
                for (var i = 0; i < moves; i++)
                {
                    pushMatch(new Match());
                }
            }
        }

        private void PreBuild(Puzzle puzzle)
        {
            MatchLength = MatchSize.GetByPuzzle(puzzle);
            MonoBehaviour.print("NEW LENGTH: " + MatchLength);
            PlaceHorizontalPrefabName = "PlaceSquareHorizontal_122";
            MatchHorizontalPrefabName = "MatchHorizontal_122";
        }

        protected abstract void BuildBoard(Puzzle puzzle);

        /// <summary>
        /// Reads the current mouse position in the board's local space and runs it through the same
        /// filters as the Vector2 overload.
        /// </summary>
        public void OnClick()
        {
            var position = GetWorldPosition();
            MonoBehaviour.print("POS: " + position);
            OnClick(position);
        }

        /// <summary>
        /// Subclass hook that receives only clicks that passed the filters in OnClick, in
        /// board-local coordinates.
        /// </summary>
        public abstract void OnGridClick(Vector2 mousePosition);

        public Vector3 GetWorldPosition()
        {
            return ScreenToWorld(_gameBoard, Input.mousePosition);
        }

        /// <summary>
        /// Converts a screen point to a world point with the main camera, then into root's local
        /// space, so the result is relative to the board. Without a main camera it logs an error
        /// and returns the origin.
        /// </summary>
        public static Vector3 ScreenToWorld(GameObject root, Vector3 screenPosition)
        {
            if (Camera.main == null)
            {
                Debug.LogError("No main camera found in scene");
                return Vector3.zero;
            }
            return root.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screenPosition));
        }

        /// <summary>
        /// Clicks at or above MatchLength on y, or at or left of minus half a match on x, are
        /// dropped before logging and before the subclass sees them. E.g. with MatchLength 122, y
        /// 130 or x -61 is ignored, while y 121 and x -60 pass.
        /// </summary>
        public void OnClick(Vector2 mousePosition)
        {
            if (isHigherThanTopRow(mousePosition))
            {
                return;
            }

            if (isOnTheLeftOfBoard(mousePosition))
            {
                return;
            }

            BoardView.Instance.Logger.Add(mousePosition);
            OnGridClick(mousePosition);
        }

        private bool isHigherThanTopRow(Vector2 mousePosition)
        {
            return mousePosition.y >= MatchLength;
        }

        protected bool isOnTheLeftOfBoard(Vector2 mousePosition)
        {
            return mousePosition.x <= -MatchLength / 2f;
        }

        /// <summary>
        /// Spawns a match from the pool as a child of the board at local (x, y), turns it by
        /// rotation degrees about z and stretches its sprite to MatchLength.
        /// </summary>
        protected GameObject BuildMatch(int x, int y, int rotation = 0)
        {
            var match = PoolManager.Instance.SpawnAndSet(MatchHorizontalPrefabName, _gameBoard.transform, new Vector3(x, y));
            match.transform.localEulerAngles = new Vector3(0f, 0f, rotation);
            var sprite = match.GetComponent<UISprite>();
            sprite.width = MatchLength;
            MonoBehaviour.print("M_LEN: " + MatchLength);
            return match;
        }

        /// <summary>
        /// Works like BuildMatch but uses the place prefab; the sprite alpha is 0.25 when the slot
        /// belongs to the shape and 0.1 otherwise.
        /// </summary>
        public GameObject BuildPlace(int x, int y, int rotation = 0, bool isPartOfShape = false)
        {
            var match = PoolManager.Instance.SpawnAndSet(PlaceHorizontalPrefabName, _gameBoard.transform, new Vector3(x, y));
            match.transform.localEulerAngles = new Vector3(0f, 0f, rotation);
            var sprite = match.GetComponent<UISprite>();
            sprite.width = MatchLength;
            sprite.Alpha = isPartOfShape ? 0.25f : 0.1f;
            return match;
        }

        /// <summary>
        /// Despawns the board's children, or only those whose name starts with Match when
        /// onlyMatches is set. It then empties the stack and blanks the message and moves text; the
        /// stack and UI are reset even when there is no board.
        /// </summary>
        public void ClearBoard(bool onlyMatches = false)
        {
            if (_gameBoard != null)
            {
                // Children are collected first and despawned afterwards, so the transform's child
                // list does not change while foreach walks it.
                var toDelete = new List<Transform>();

                foreach (Transform child in _gameBoard.transform)
                {
                    if (onlyMatches)
                    {
                        if (child.name.StartsWith("Match"))
                        {
                            toDelete.Add(child);
                        }
                    }
                    else
                    {
                        toDelete.Add(child);
                    }
                }

                toDelete.ForEach(tr => { PoolManager.Instance.Despawn(tr.gameObject); });
            }

            matchStack.Clear();
            updateMatchStackView();
            ViewModel.UI.Message = string.Empty;
            ViewModel.UI.MovesText = string.Empty;
        }

        /// <summary>
        /// True only for the final index, _row - 1; e.g. with 4 rows, only row 3.
        /// </summary>
        protected bool isLastRow(int row)
        {
            return row + 1 == _row;
        }

        protected bool isLastColumn(int column)
        {
            return column + 1 == _col;
        }

        /// <summary>
        /// Returns default(T) instead of indexing when any coordinate is negative or not below
        /// _col, _row or _pos, so lookups near the edges need no separate bounds check.
        /// </summary>
        protected T getMatchSafe<T>(int x, int y, int z, Array3D<T> array)
        {
            if (x < _col && y < _row && z < _pos && x >= 0 && y >= 0 && z >= 0)
            {
                return array.Get(x, y, z);
            }
            else
            {
                return default(T);
            }
        }

        protected bool IsItSafe(int x, int y, int z)
        {
            if (x < _col && y < _row && z < _pos && x >= 0 && y >= 0 && z >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Uses the same bounds check as the generic overload but reads positions and returns null
        /// outside the grid, which hexagon detection treats as a missing side.
        /// </summary>
        protected Match getMatchSafe(int x, int y, int z)
        {
            if (x < _col && y < _row && z < _pos && x >= 0 && y >= 0 && z >= 0)
            {
                return positions.Get(x, y, z);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Subclass decides which slots exist; getMatch uses it to reject placements outside the
        /// board's shape.
        /// </summary>
        protected abstract bool isInsideGrid(int col, int row, Position position);

        /// <summary>
        /// Maps a grid slot back to puzzle coordinates by removing ColShift and RowShift, then asks
        /// the puzzle whether that slot held a match at the start.
        /// </summary>
        protected virtual bool isPartOfInitialFigure(int col, int row, Position position)
        {
            return _puzzle.getSafeMatch(col - ColShift, row - RowShift, (int) position);
        }

        /// <summary>
        /// put calls this with the coordinates stored on a match just popped from the stack.
        /// </summary>
        public abstract void CreateMatch(int col, int row, Position position, Puzzle puzzle);


        /// <summary>
        /// Compares the number of matches in the found shapes with the starting count. MOVE needs
        /// the same count, REMOVE needs exactly GameModeValue fewer and ADD needs exactly
        /// GameModeValue more; e.g. 12 at the start with REMOVE 2 needs 10. Any other mode falls
        /// back to the MOVE rule.
        /// </summary>
        public bool checkMatchesNumber(int matchesUsed)
        {
            switch (_puzzle.gameMode)
            {
                    case Puzzle.GameMode.MOVE:
                        return matchesUsed == _matchesInit;
                    case Puzzle.GameMode.REMOVE:
                        return _matchesInit - matchesUsed == _puzzle.GameModeValue;
                    case Puzzle.GameMode.ADD:
                        return matchesUsed - _matchesInit == _puzzle.GameModeValue;
            }
            return matchesUsed == _matchesInit;
        }

        /// <summary>
        /// Clicking an occupied slot lifts its match onto the stack, and clicking an empty slot
        /// places the top stack match there if getMatch allows it. Only lifting a match of the
        /// initial figure counts as a move. That is refused in ADD mode, and in other modes once
        /// matchesMoved reaches GameModeValue, where -1 means no limit. The win check runs after
        /// every attempt that is not refused.
        /// </summary>
        public virtual void put(int col, int row, Position pos)
        {
            var matchOnGrid = getMatchSafe(col, row, (int) pos, positions);
            if (matchOnGrid != null)
            {
                if (isPartOfInitialFigure(col, row, pos))
                {
                    if (_puzzle.gameMode == Puzzle.GameMode.ADD)
                    {
                        ShowMessage("youCanOnlyAdd");
                        return;
                    }
                    
                    if (_puzzle.GameModeValue != -1 && matchesMoved == _puzzle.GameModeValue)
                    {
                        ShowMessage("noMoreMoves");
                        return;
                    }
                    moves++;
                    matchesMoved++;
                }

                removeFromGrid(matchOnGrid);
                pushMatch(matchOnGrid);
            }
            else
            {
                // getMatch pops and re-initialises the match; CreateMatch then places it at the
                // coordinates stored on it.
                var match = getMatch(col, row, pos);
                if (match != null)
                {
                    CreateMatch(match.getColumn(), match.getRow(), match.getPosition(), _puzzle);
                }
                updateStepsView();
            }

            checkWinState();
        }
        
        private static void ShowMessage(string messageId)
        {
            BoardView.Instance.ShowMessageById(messageId);
        }

        /// <summary>
        /// Picks one rule. Listed targets take precedence. Otherwise, a shape goal without a
        /// hexagon goal needs the right shape count, move count (unless GameModeValue is -1) and
        /// match count, and with a hexagon goal the hexagon count must also agree. With neither
        /// goal, the puzzle is won when any stored solution pattern is found on the board. A win
        /// opens the win overlay and, in the editor, also writes the click log.
        /// </summary>
        protected virtual void checkWinState()
        {
            var isSolved = false;
            if (_puzzle.Targets.Count != 0)
            {
                isSolved = checkTargets();
            }
            else if (_puzzle.GameShapeValue != -1 && _puzzle.Hexagon == -1)
            {
                var result = calculateShapes(_puzzle.IsEqualShapes);
                var shapesSum = result.shapes;
                if (shapesSum == _puzzle.GameShapeValue)
                {
                    if (moves == _puzzle.GameModeValue || _puzzle.GameModeValue == -1)
                    {
                        if (checkMatchesNumber(result.usedMatches.Count))
                        {
                            isSolved = true;
                        }
                    }
                }
            }
            else if (_puzzle.GameShapeValue != -1 && _puzzle.Hexagon != -1)
            {
                var result = calculateShapes(_puzzle.IsEqualShapes);
                var shapesSum = result.shapes;
                // This branch needs the grid to be a TriangleGrid; any other subclass throws
                // InvalidCastException at this cast.
                var hexagonsSum = ((Triangle.TriangleGrid) this).calculateHexagons().shapes;
                if (shapesSum == _puzzle.GameShapeValue)
                {
                    if (moves == _puzzle.GameModeValue || _puzzle.GameModeValue == -1)
                    {
                        if (checkMatchesNumber(result.usedMatches.Count) && hexagonsSum == _puzzle.Hexagon)
                        {
                            isSolved = true;
                        }
                    }
                }
            }

            else
            {
                foreach (var solution in _puzzle.Solutions)
                {
                    isSolved = isWin(solution);
                    if (isSolved)
                    {
                        break;
                    }
                }
            }

            if (isSolved)
            {
                if (Application.isEditor)
                {
                    BoardView.Instance.Logger.WriteResult();
                }
                ViewController.OpenWinOverlay();
            }
        }
        
        /// <summary>
        /// Subclass win tests: checkTargets for puzzles with targets, and calculateShapes for the
        /// shape count and the matches those shapes use.
        /// </summary>
        protected abstract bool checkTargets();
        
        protected abstract Result calculateShapes(bool isEqualShapes);

        /// <summary>
        /// Pairs a shape or hexagon count with the set of matches those shapes use. The constructor
        /// copies the given matches into its own set, so later changes to the caller's set do not
        /// reach it.
        /// </summary>
        public class Result
        {
            public int shapes;
            public HashSet<Match> usedMatches = new HashSet<Match>();

            internal Result(int shapes, HashSet<Match> usedMatches)
            {
                this.shapes = shapes;
                this.usedMatches.UnionWith(usedMatches);
            }
        }


        /// <summary>
        /// Slides the solution's bounding box over every offset that keeps it inside the grid; e.g.
        /// 5 columns and a shape 3 wide try xShift 0, 1 and 2. Returns true at the first offset
        /// that matches.
        /// </summary>
        private bool isWin(Array3D<bool> solution)
        {
            for (var xShift = 0; xShift <= _col - _puzzle.getShapeWidth(); xShift++)
            {
                for (var yShift = 0; yShift <= _row - _puzzle.getShapeHeight(); yShift++)
                {
                    if (checkSolutionWithShifts(solution, xShift, yShift))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Every slot inside the shifted box must agree exactly: a match where the solution is true
        /// and an empty slot where it is false. Slots outside the box are not checked here.
        /// </summary>
        private bool checkSolutionWithShifts(Array3D<bool> solution, int shiftX, int shiftY)
        {
            var w = _puzzle.getShapeWidth();
            var h = _puzzle.getShapeHeight();
            for (var x = 0; x < w; x++)
            {
                for (var y = 0; y < h; y++)
                {
                    for (var z = 0; z < _pos; z++)
                    {
                        var puzzleCondition = positions.Get(x + shiftX, y + shiftY, z) != null &&
                                              solution.Get(x, y, z);
                        var solutionCondition = positions.Get(x + shiftX, y + shiftY, z) == null && !solution.Get(x, y, z);
                        if (puzzleCondition || solutionCondition)
                        {
                            continue;
                        }
                        return false;
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// The match slots of one cell; the numeric value is the z index into positions.
        /// SolutionDrawer iterates only the first two for square puzzles.
        /// </summary>
        public enum Position
        {
            Horizontal_Left,
            Vertical_Center,
            Right
        }

        /// <summary>
        /// Tries every start slot with x below _col - 1 and y below _row - 1, with every edge
        /// length from 1 to MAX_EDGE_VALUE. Each closed hexagon is counted once, and all their
        /// matches are gathered. Hexagons of different sizes at the same start count separately.
        /// </summary>
        public Result calculateHexagons()
        {
            var hexagons = 0;
            var usedMatches = new HashSet<Match>();
            for (int x = 0, max = _col - 1; x < max; x++)
            {
                for (int y = 0, maxY = _row - 1; y < maxY; y++)
                {
                    for (var edge = 1; edge <= MAX_EDGE_VALUE; edge++)
                    {
                        var matches = isThereAHexagon(x, y, edge);
                        if (matches.Count != 0)
                        {
                            usedMatches.UnionWith(matches);
                            hexagons++;
                        }
                    }
                }
            }

            return new Result(hexagons, usedMatches);
        }

        /// <summary>
        ///     Try to find hexagons among triangles
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="edge">size of hexagon's edge</param>
        /// <returns>Matches forming the hexagon's perimeter, or an empty set if there is none</returns>
        private HashSet<Match> isThereAHexagon(int x, int y, int edge)
        {
            // For edge length n, each step i checks one match on each of the six sides, so 6n
            // matches in all; if any is missing there is no hexagon. On odd rows oddRowShift
            // changes the integer halving of column offsets. E.g. x 0, y 0, edge 1 checks top
            // (0,0,Right), right vertical (1,0,Vertical_Center), right diagonal
            // (2,1,Horizontal_Left), bottom (0,2,Right), left vertical (0,1,Vertical_Center) and
            // left diagonal (0,0,Horizontal_Left).
            var result = new HashSet<Match>();
            var oddRowShift = isEven(y) ? 0 : 1;
            for (var i = 0; i < edge; i++)
            {
                var topHorizontal = getMatchSafe(x + i, y, (int) Position.Right);
                var rightVertical = getMatchSafe(x + edge + (i + 1 - oddRowShift) / 2, y + i, (int) Position.Vertical_Center);
                var rightDiagonal = getMatchSafe(x + edge + (edge - i + (1 - oddRowShift)) / 2, y + i + edge, (int) Position.Horizontal_Left);
                var botHorizontal = getMatchSafe(x + i, y + 2 * edge, (int) Position.Right);
                var leftVertical = getMatchSafe(x - (edge - i + oddRowShift) / 2, y + (i + edge), (int) Position.Vertical_Center);
                var leftDiagonal = getMatchSafe(x - (i + oddRowShift) / 2, y + i, (int) Position.Horizontal_Left);
                if (topHorizontal == null || rightVertical == null || rightDiagonal == null || botHorizontal == null ||
                    leftVertical == null || leftDiagonal == null)
                {
                    // A fresh empty set is returned, so the matches gathered at earlier steps are
                    // discarded.
                    return new HashSet<Match>();
                }
                result.Add(topHorizontal);
                result.Add(rightVertical);
                result.Add(rightDiagonal);
                result.Add(botHorizontal);
                result.Add(leftVertical);
                result.Add(leftDiagonal);
            }
            return result;
        }

        private static bool isEven(int number)
        {
            return number % 2 == 0;
        }

        /// <summary>
        /// Shows progress as count/limit only when a limit is set. In ADD mode the count is the
        /// matches still on the stack, otherwise the moves made; e.g. ADD with 3 shows 2/3 after
        /// one match is placed.
        /// </summary>
        private void updateStepsView()
        {
            if (_puzzle.GameModeValue != -1)
            {
                var moveCountView = _puzzle.gameMode == Puzzle.GameMode.ADD ? matchStack.Count : moves;
                ViewModel.UI.MovesText = moveCountView + "/" + _puzzle.GameModeValue;
            }
        }

        /// <summary>
        /// Returns null for slots outside the grid or when nothing may be placed there. In REMOVE
        /// mode a match can only go back onto a slot of the initial figure, which undoes a removal.
        /// In ADD and MOVE any valid slot takes the top stack match, and the move counters drop
        /// only when it lands on the initial figure.
        /// </summary>
        private Match getMatch(int col, int row, Position position)
        {
            if (col >= _col || row >= _row || !isInsideGrid(col, row, position))
            {
                return null;
            }

            switch (_puzzle.gameMode)
            {
                case Puzzle.GameMode.REMOVE:
                    if (matchStack.Count != 0 && isPartOfInitialFigure(col, row, position))
                    {
                        moves--;
                        matchesMoved--;
                        var match = popMatchStack();
                        match.init(col, row, position);
                        return match;
                    }
                    break;
                case Puzzle.GameMode.ADD:
                case Puzzle.GameMode.MOVE:
                    if (matchStack.Count != 0)
                    {
                        if (isPartOfInitialFigure(col, row, position))
                        {
                            moves--;
                            matchesMoved--;
                        }

                        var match = popMatchStack();
                        match.init(col, row, position);
                        return match;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Popping and pushing both refresh the stack count and the moves text, so the UI follows
        /// each change.
        /// </summary>
        protected Match popMatchStack()
        {
            var pop = matchStack.Pop();
            updateMatchStackView();
            updateStepsView();
            return pop;
        }

        protected void pushMatch(Match matchOnGrid)
        {
            matchStack.Push(matchOnGrid);
            updateMatchStackView();
            updateStepsView();
        }

        private void updateMatchStackView()
        {
            ViewModel.UI.MatchesStackCount = matchStack.Count;
        }

        /// <summary>
        /// Clears the slot in positions and hides the match; the Match object stays on the stack
        /// for reuse.
        /// </summary>
        private void removeFromGrid(Match match)
        {
            positions.Set(match.getColumn(), match.getRow(), (int) match.getPosition(), null);
            match.setVisible(false);
        }
    }
}
