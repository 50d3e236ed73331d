/*
 * Drives the board scene. On Start it loads both puzzle lists, logs the screen and builds the
 * puzzle that StateHolder selects. LoadPuzzle throws away the previous grid and builds a shape or
 * number grid for StateHolder's mode, setting only the matching puzzle property. LoadNext advances
 * and saves progress, rebuilds the board and may show an interstitial. Board clicks are passed to
 * the current grid.
 */
using System;
using Assets.MeldeFen.Common.Utils;
using Assets.Scripts.Ads;
using Items.Common;
using UnityEngine;
using MeldeFen.Matches;
using Assets.Scripts.Domain;
using Assets.Scripts.Geometry;
using Assets.Scripts.Geometry.Square;
using Assets.Scripts.Geometry.Triangle;
using MeldeFen.Matches.View;
using MeldeFen.Matches.Utils;
using Assets.Scripts.Utils;
using Analytics;
using I2.Loc;

public class BoardView : MonoBehaviour {
    [SerializeField]
    public BoardTopButtonItems ButtonItems;

    [SerializeField]
    public MatchStackItems MatchStackItems;

    [SerializeField]
    public TMPro.TextMeshPro MovesCount;

    [SerializeField]
    public GameObject MatchPrefab;

    [SerializeField]
    public GameObject MatchPlaceSquarePrefab;

    private PuzzleJSON[] _puzzleJsons;

    private NumberPuzzleJSON[] _numberPuzzleJsons;

    private static BoardView _inst;

    [SerializeField]
    public TMPro.TextMeshPro LevelText;

    [SerializeField]
    public TMPro.TextMeshPro MessageText;

    [SerializeField]
    public BriefView BriefView;

    [SerializeField]
    public WinView WinView;

    private AbstractGrid _grid;

    public tk2dUIItem BoardUIItem;

    public GameObject GameBoard;

    public Logger Logger = new Logger();

    public static BoardView Instance {
        get { return _inst; }
    }

    #region SELECTORS

    public enum ModeSelectorType {
        Shapes,
        Numbers
    }

    public class SelectorType {
        public ModeSelectorType Type { get; set; }
    }

    /// <summary>
    /// Comes from the loaded puzzle, not from StateHolder: Shapes while Puzzle is set, Numbers
    /// otherwise, including before any puzzle is loaded.
    /// </summary>
    public SelectorType Selector {
        get {
            if (Puzzle != null) {
                return new SelectorType {Type = ModeSelectorType.Shapes};
            }
            return new SelectorType { Type = ModeSelectorType.Numbers };
        }
    }

    #endregion SELECTORS
    
    public Puzzle Puzzle { get; private set; }

    public NumberPuzzle NumberPuzzle { get; private set; }

    #region MONOBEH

    void Start() {
        _inst = this;
        PoolManager._instance = new PoolManager();
        CreateTopButtons();
        BoardUIItem.OnDown += OnClick;

        _puzzleJsons = MatchesFileUtils.LoadPuzzles();
        print("Puzzles count: " + _puzzleJsons.Length);

        _numberPuzzleJsons = MatchesFileUtils.LoadNumberPuzzles();

        MovesCount.text = string.Empty;

        // The screen name is the mode name, an underscore and the one-based level padded to five
        // digits, for example Shapes_00003 when CurrentPuzzle is 2.
        GATracker.Instance.LogScreen(StateHolder.Instance.Mode + "_" +
                                     (StateHolder.Instance.CurrentPuzzle + 1).ToString("D5"));

        LoadPuzzle();
    }

    public void ShowMessageById(string messageId) {
        MessageText.GetComponent<Localize>().SetTerm(messageId);
        // Text is passed as null so the localized term just set stays, and the message starts 300
        // units below the origin at scale 12.
        FxUtils.ShowFloatingText(null, Vector3.down*300, MessageText.gameObject, new Vector3(12, 12, 1));
    }

    private void OnClick() {
        _grid.OnClick();
    }

    #endregion

    #region BUTTONS

    private void CreateTopButtons() {
        BoardTopButtonItem buttonInfo = ButtonItems.AddOne(null);
        buttonInfo.SpriteName = "button_i";

        BoardTopButtonItem buttonRestart = ButtonItems.AddOne(null);
        buttonRestart.SpriteName = "button_r";

        BoardTopButtonItem buttonSettings = ButtonItems.AddOne(null);
        buttonSettings.SpriteName = "button_ii";
    }

    #endregion

    public AbstractGrid Grid {
        get { return _grid; }
    }

    public int GameBoardYShift { get; set; }

    /// <summary>
    /// Both puzzle properties are cleared first so Selector never reports the previous puzzle, and
    /// the old grid clears its board before the new grid is built. A mode outside the enum throws.
    /// </summary>
    public void LoadPuzzle() {
        Puzzle = null;
        NumberPuzzle = null;

        if (_grid != null) {
            _grid.ClearBoard(false);
            _grid = null;
        }

        switch (StateHolder.Instance.Mode) {
            case ModeSelectorType.Shapes:
                LoadShapesPuzzle();
                break;
            case ModeSelectorType.Numbers:
                LoadNumbersPuzzle();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void LoadShapesPuzzle() {
        // CurrentPuzzle is zero-based and levelNumber is the one-based number shown to the player,
        // so index 0 reads the first JSON entry and is displayed as level 1.
        int levelNumber = StateHolder.Instance.CurrentPuzzle+1;
        Puzzle puzzle = Puzzle.readFromJSON(_puzzleJsons[levelNumber - 1], levelNumber - 1);

        // Triangle puzzles get a TriangleGrid; every other shape mode gets a SquareGrid.
        _grid = puzzle.ShapeMode.Equals(Puzzle.ShapeModeType.TRIANGLE)
            ? new TriangleGrid()
            : (AbstractGrid) new SquareGrid();

        _grid.Build(puzzle);
        Puzzle = puzzle;
    
        ViewModel.UI.LevelText = Localization.Get("level") + ": " + levelNumber;
        ViewModel.UI.BriefOverlayView.Text = puzzle.Description;
    }

    private void LoadNumbersPuzzle() {
        int levelNumber = StateHolder.Instance.CurrentPuzzle+1;
        NumberPuzzle puzzle = NumberPuzzle.readFromJSON(_numberPuzzleJsons[levelNumber-1], levelNumber-1);
        _grid = new NumbersGrid();
        ((NumbersGrid)_grid).BuildNumbersGrid (puzzle);
        NumberPuzzle = puzzle;
        ViewModel.UI.LevelText = Localization.Get("level") + ": " + levelNumber;
        // Number puzzles show a localized text for their puzzle type instead of a per-puzzle
        // description.
        ViewModel.UI.BriefOverlayView.Text = Localization.Get(NumberPuzzle.NumberPuzzleTypeLocalizationId(puzzle.getType()));
    }

    public void Save() {
        StateHolder.Instance.SaveGame();
    }

    /// <summary>
    /// The index is advanced and saved before the board is rebuilt, so the saved level already
    /// counts the new puzzle. Unless ads are off, an interstitial is shown when the new index is a
    /// multiple of 7, for example on moving to index 7 or 14.
    /// </summary>
    public void LoadNext() {
        StateHolder.Instance.CurrentPuzzle++;
        StateHolder.Instance.SaveCurrentLevel();

        LoadPuzzle();

        if (!StateHolder.Instance.Save.IsNoAds && StateHolder.Instance.CurrentPuzzle%7 == 0) {
            SimpleSingleton<AdMob>.Instance.ShowInterstitial();
        }
    }
}
