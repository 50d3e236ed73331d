/*
 * Test driver that boots the game host with its save path set to a temporary or given folder,
 * captures console output as the log, and turns user actions into host commands whose result is
 * the new screen text. Click, Esc, OpenLevel and Tap all go through Do, which updates Screen, so
 * each action is located against the screen the previous one returned. Tap converts puzzle
 * coordinates to screen points, and PlayToSolution uses it to solve a level slot by slot.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Domain;
using Assets.Scripts.Geometry;
using Assets.Scripts.Geometry.Square;
using Assets.Scripts.Geometry.Triangle;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's host, as a user would, with the save in a folder of its
/// own and the output captured.
/// </summary>
public sealed class Game : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put back the writer that was in place before the capture.
    /// </summary>
    private readonly TextWriter _console = Console.Out;
    private readonly StringWriter _log = new StringWriter();

    public Game(string saveFolder = null)
    {
        SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("matches").FullName;
        Application.persistentDataPath = SaveFolder;
        // Set before Boot so each test starts in English unless the boot itself changes the
        // language.
        I2.Loc.LocalizationManager.CurrentLanguage = "English";
        Console.SetOut(_log);
        Screen = Host.Boot();
    }

    public string SaveFolder { get; }

    public string Screen { get; private set; }

    public string Log
    {
        get { return _log.ToString(); }
    }

    public string Do(string command)
    {
        return Screen = Host.Command(command);
    }

    /// <summary>
    /// Clicks the listed item whose line holds the label.
    /// </summary>
    public string Click(string label)
    {
        // Only numbered lines such as "  3. Play" qualify and the first match wins, so a label
        // that also appears in an earlier item picks that item; the number before the first dot
        // becomes the click target.
        var line = Screen.Split('\n').First(l => Regex.IsMatch(l, @"^ *\d+\. ") && l.Contains(label));
        return Do("click " + line.Split('.')[0].Trim());
    }

    public string Esc()
    {
        return Do("esc");
    }

    public string OpenLevel(string mode, int level)
    {
        Click("Play");
        Click(mode);
        return Click("[" + level + "]");
    }

    /// <summary>
    /// Taps the middle of a slot given in the puzzle's own coordinates.
    /// </summary>
    public string Tap(int col, int row, AbstractGrid.Position position)
    {
        var board = BoardView.Instance;
        // Number mode has no board puzzle, so the square-grid number puzzle supplies the match
        // length and no shift is applied below.
        var puzzle = board.Puzzle ?? NumberPuzzle.getSquareGridPuzzle();
        float length = MatchSize.GetByPuzzle(puzzle);
        Vector3 local;
        if (puzzle.ShapeMode == Puzzle.ShapeModeType.TRIANGLE)
        {
            var size = TriangleGridSizes.Get(puzzle);
            col += size.ColShift;
            row += size.RowShift;
            // Triangle row height is length times cos 30°, about 0.866 length; for length 10, row
            // 2 sits 17.3 units down.
            var height = length * (float)Math.Cos(Math.PI / 6);
            local = new Vector3(TriangleGrid.getColShift(row, length) + col * length, -row * height);
            // Right lies half a length along the row; the other positions sit half a row lower, a
            // quarter length right for Vertical_Center and a quarter length left otherwise.
            local += position == AbstractGrid.Position.Right ? new Vector3(length / 2, 0)
                : new Vector3(position == AbstractGrid.Position.Vertical_Center ? length / 4 : -length / 4, -height / 2);
        }
        else
        {
            if (board.Puzzle != null)
            {
                var size = SquareGridSizes.Get(puzzle);
                col += size.ColShift;
                row += size.RowShift;
            }
            // Horizontal_Left is half a length right of the corner, any other position half a
            // length down; for length 10, col 1, row 0, Horizontal_Left gives (15, 0).
            local = new Vector3(col * length, -row * length)
                + (position == AbstractGrid.Position.Horizontal_Left ? new Vector3(length / 2, 0) : new Vector3(0, -length / 2));
        }
        // The board's position and a fixed offset turn the local point into the coordinates the
        // tap command takes.
        var screen = local + board.GameBoard.transform.position + new Vector3(320, 568);
        // Invariant culture keeps a dot as decimal separator whatever the machine's culture is.
        return Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
    }

    /// <summary>
    /// Plays the loaded shape puzzle to its first stored solution: lifts what the solution lacks,
    /// then places what it adds.
    /// </summary>
    public void PlayToSolution()
    {
        var puzzle = BoardView.Instance.Puzzle;
        var solution = puzzle.Solutions[0];
        // The slot index doubles as the Position value, so square grids use the first two
        // positions and triangle grids the first three.
        var slots = puzzle.ShapeMode == Puzzle.ShapeModeType.SQUARE ? 2 : 3;
        for (var pass = 0; pass < 2; pass++)
        {
            for (var col = 0; col < puzzle.shapeWidth; col++)
            for (var row = 0; row < puzzle.shapeHeight; row++)
            for (var pos = 0; pos < slots; pos++)
            {
                var from = puzzle.Shape.Get(col, row, pos);
                var to = solution.Get(col, row, pos);
                // Pass 0 taps slots present only in the current shape, pass 1 those present only
                // in the solution, so every removal comes before any placement.
                if (pass == 0 ? from && !to : to && !from)
                {
                    // The level must not report solved before the last differing slot has been
                    // tapped.
                    Assert.DoesNotContain("Solved!", Screen);
                    Tap(col, row, (AbstractGrid.Position)pos);
                }
            }
        }
    }

    public void Dispose()
    {
        Console.SetOut(_console);
    }
}
