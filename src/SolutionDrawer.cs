/*
 * Shows the answer to the current puzzle on the object this component sits on. ShowSolution clears
 * earlier drawings first. For shape puzzles it draws every slot of the first stored solution with
 * pooled prefabs, and for number puzzles it shows the solution text in both the view model and a
 * TextMeshPro field. SolutionExecutor draws each slot, reusing the static line-drawing helpers of
 * SquareGrid and TriangleGrid at a fixed match length.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Geometry;
using Assets.Scripts.Geometry.Square;
using Assets.Scripts.Geometry.Triangle;
using UnityEngine;

public class SolutionDrawer : MonoBehaviour
{
    /// <summary>
    /// Fixed match length for the solution preview, independent of the screen-size lengths used on
    /// the game board.
    /// </summary>
    private const int MatchLength = 75;
    public const string PortraitOrigin = "Portrait (origin)";
    private Puzzle _puzzle;
    private NumberPuzzle _numberPuzzle;

    /// <summary>
    /// Must be assigned for number puzzles, because ShowSolution writes to it directly.
    /// </summary>
    public TMPro.TextMeshPro TextMesh;

    public void ShowSolution()
    {
        // GameBoard must be set before Clean, which despawns its children.
        InitGameBoard();
        Clean();
        // Any other selector type throws ArgumentOutOfRangeException.
        switch (BoardView.Instance.Selector.Type)
        {
            case BoardView.ModeSelectorType.Shapes:
                _puzzle = BoardView.Instance.Puzzle;

                ViewModel.UI.SolutionView.Text = string.Empty;
                DrawSolution();
                
                break;
            case BoardView.ModeSelectorType.Numbers:
                _numberPuzzle = BoardView.Instance.NumberPuzzle;

                var text = _numberPuzzle.getSolution();
                ViewModel.UI.SolutionView.Text = text;
                print("is NULL ? " + (TextMesh == null));
                TextMesh.text = text;
                print("number solution: " + text);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    
    private GameObject GameBoard;

    /// <summary>
    /// Searches the scene on each access and gives null when no SolutionDrawer exists.
    /// </summary>
    public static SolutionDrawer Instance
    {
        get { return FindObjectOfType(typeof(SolutionDrawer)) as SolutionDrawer; }
    }

    private void InitGameBoard()
    {
        GameBoard = gameObject;
    }

    private void Clean()
    {
        foreach (Transform child in GameBoard.transform)
        {
            PoolManager.Instance.Despawn(child.gameObject);
        }
    }

    private void DrawSolution()
    {
        // Square cells get two slots; every other shape mode gets three.
        var mType = _puzzle.ShapeMode == Puzzle.ShapeModeType.SQUARE ? 2 : 3;
        var colsNum = _puzzle.getShapeWidth();
        var rowsNum = _puzzle.getShapeHeight();
        
        // Centres the shape horizontally and raises it by 100; e.g. 4 columns and 3 rows give x
        // -112 (integer division of -225 by 2) and y 175, with z -30.
        GameBoard.transform.localPosition = new Vector3(-MatchLength * (colsNum - 1) / 2,
            MatchLength * (rowsNum - 1) / 2 + 100, -30);

        new GridIterator<UnityEngine.Object>().run(colsNum, rowsNum, mType, new SolutionExecutor(_puzzle, GameBoard));
    }

    public class SolutionExecutor : GridIterator<UnityEngine.Object>.ISimpleExecutor
    {
        private readonly Puzzle _puzzle;
        private readonly GameObject _gameBoard;

        public SolutionExecutor(Puzzle puzzle, GameObject gameBoard)
        {
            _puzzle = puzzle;
            _gameBoard = gameBoard;
        }

        public void execute(int col, int row, int pos)
        {
            // Only slots set in the first solution are drawn; other stored solutions are not
            // shown.
            var isPartOfTheShape = _puzzle.Solutions[0].Get(col, row, pos);
            if (isPartOfTheShape)
            {
                var gameBoardTransform = _gameBoard.transform;
                var prefab = "PlaceSquareHS";
                // Shape modes other than SQUARE and TRIANGLE draw nothing.
                switch (_puzzle.ShapeMode)
                {
                    case Puzzle.ShapeModeType.SQUARE:
                        var rows = SquareGridSizes.Get(_puzzle).Row;
                        // Slot 0 is drawn as a horizontal line and every other slot as a vertical
                        // one.
                        if (pos == (int) AbstractGrid.Position.Horizontal_Left)
                        {
                            SquareGrid.DrawHorizontalLineHS(
                                col,
                                row, 
                                gameBoardTransform, 
                                MatchLength, 
                                rows,
                                prefab,
                                MatchLength);
                        }
                        else
                        {
                            SquareGrid.DrawVerticalLineHS(col, 
                                row, 
                                gameBoardTransform, 
                                MatchLength, 
                                rows,
                                prefab,
                                MatchLength);
                        }
                        break;

                    case Puzzle.ShapeModeType.TRIANGLE:
                        // Triangle rows sit MatchLength times cos 30° apart, about 64.95 for 75,
                        // and each row gets a horizontal offset from getColShift; e.g. row 2 is
                        // drawn at y ≈ -129.9.
                        var colShift = TriangleGrid.getColShift(row, MatchLength);
                        var x = colShift + col * MatchLength;
                        var y = -row * MatchLength * (float) Math.Cos(Math.PI / 6);
                        // Each of the three slots has its own drawing helper; a slot value outside
                        // them draws nothing.
                        switch (pos)
                        {
                            case (int) AbstractGrid.Position.Horizontal_Left:
                                TriangleGrid.DrawLeftLineHS(x, y, gameBoardTransform, prefab, MatchLength);
                                break;
                            case (int)AbstractGrid.Position.Vertical_Center:
                                TriangleGrid.DrawCenterLineHS(x, y, gameBoardTransform, prefab, MatchLength);
                                break;
                            case (int)AbstractGrid.Position.Right:
                                TriangleGrid.DrawRightLineHS(x, y, gameBoardTransform, prefab, MatchLength);
                                break;
                        }
                        break;
                }
            }
        }
    }
}
