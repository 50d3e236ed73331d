/*
 * Holds a number puzzle's puzzle text, solution text and move type, copied from NumberPuzzleJSON
 * by readFromJSON. It also maps the type to a localization key and to a move count.
 * getSquareGridPuzzle stands apart from the rest: it returns a fixed square-mode Puzzle decoded
 * from an embedded JSON string array.
 */
using System;
using Assets.Scripts.Geometry;
using JsonFx.Json;

namespace Assets.Scripts.Domain
{
public class NumberPuzzle
{
    private static string TAG = typeof(NumberPuzzle).Name;
    private String puzzle;
    private String solution;
    private NumberPuzzleType type;

    /// <summary>
    /// NumberPuzzleTypeMoves maps MOVE1 to 1 move and MOVE2 to 2 moves.
    /// </summary>
    public enum NumberPuzzleType
    {
        MOVE1,
        MOVE2
    }

    protected static string jsonString;
    protected static string[] puzzles;

    public NumberPuzzle()
    {}

    /// <summary>
    /// Builds a MOVE puzzle of one move on a BIG7 screen. shapeWidth and shapeHeight are left at
    /// zero, so decodeShapeWithoutSize derives the size from the strings and stores it on the
    /// puzzle.
    /// </summary>
    public static Puzzle getSquareGridPuzzle()
    {
        var puzzle = new Puzzle
        {
            ShapeMode = Puzzle.ShapeModeType.SQUARE,
            screenSize = Puzzle.ScreenSize.BIG7,
            gameMode = Puzzle.GameMode.MOVE,
            GameModeValue = 1
        };
		var matchsticks = JsonReader.Deserialize<string[]>
				("[\"        \",\"        \",\"        \",\"        \",\"        \",\"        \",\"▄  ▄  ▄ \",\"▌▌ ▌▌ ▌▌\",\"▄  ▄  ▄ \",\"▌▌ ▌▌ ▌▌\",\"▄  ▄  ▄ \",\"        \",\"        \",\"        \",\"        \",\"        \",\"        \",\"        \"]");
		puzzle.Shape = Puzzle.decodeShapeWithoutSize(matchsticks, puzzle);
        return puzzle;
    }

    /// <summary>
    /// Returns the localization key for the type. Any value outside the two cases returns null,
    /// which callers must handle.
    /// </summary>
    public String NumberPuzzleTypeLocalizationId(NumberPuzzleType type)
    {
        switch (type)
        {
            case NumberPuzzleType.MOVE1:
                return "move1Match";
            case NumberPuzzleType.MOVE2:
                return "move2Match";
            default:
                return null;
        }
    }

    /// <summary>
    /// Any value other than MOVE1 or MOVE2 gives 0 moves.
    /// </summary>
    public int NumberPuzzleTypeMoves(NumberPuzzleType type)
    {
        switch (type)
        {
            case NumberPuzzleType.MOVE1:
                return 1;
            case NumberPuzzleType.MOVE2:
                return 2;
            default:
                return 0;
        }
    }

    public string getPuzzle()
    {
        return puzzle;
    }

    public void setPuzzle(String puzzle)
    {
        this.puzzle = puzzle;
    }

    public String getSolution()
    {
        return solution;
    }

    public void setSolution(String solution)
    {
        this.solution = solution;
    }

    public NumberPuzzleType getType()
    {
        return type;
    }

    public void setType(NumberPuzzleType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Returns the enum name, for example "MOVE1".
    /// </summary>
    public String getText()
    {
        return type.ToString();
    }
    
    /// <summary>
    /// Builds a new instance on every call and copies only the puzzle, solution and type fields.
    /// </summary>
    internal static NumberPuzzle readFromJSON(NumberPuzzleJSON puzzleJSON, int level)
    {
        var puzzle = new NumberPuzzle();
        puzzle.setPuzzle(puzzleJSON.puzzle);
        puzzle.setSolution(puzzleJSON.solution);
        puzzle.setType(puzzleJSON.type);
        return puzzle;
    }
}

public class NumberPuzzleJSON {
	public NumberPuzzleJSON() {}
	public string puzzle { get; set; }
	
	public string solution { get; set; }

	public NumberPuzzle.NumberPuzzleType type { get; set; }
}
}
