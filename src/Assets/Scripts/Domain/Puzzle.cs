/*
 * Builds puzzle definitions from deserialized PuzzleJSON. readFromJSON copies the fields, records
 * nonzero target counts, picks or generates a localized description, then decodes the shape and
 * solution strings into Array3D<bool> layers. Square mode uses two layers per cell and triangle
 * mode uses three; getSafeMatch reads them with bounds checks. Descriptions come from a per-level
 * localized array when one exists; otherwise they are assembled from localization keys, with word
 * forms chosen by getPluralForm. Decoding reads shapeWidth, shapeHeight and ShapeMode from the
 * puzzle, so these must be set, or the size left at zero to be derived, before decodeShape runs.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Geometry;

namespace Assets.Scripts.Domain
{
public class Puzzle
{
	
	public string Name { get; set; }
	public string Description { get; set; }
	public enum ShapeModeType { SQUARE, TRIANGLE }
	public enum ShapeType { SQUARE, TRIANGLE, HEXAGON, QUADRANGLE }
	public ShapeModeType ShapeMode { get; set; }
	
	public enum GameMode { REMOVE, MOVE, ADD }
	public GameMode gameMode { get; set; }
	public int GameModeValue { get; set; }
	
	public enum DifficultyType { LOW_1 = 0, LOW_2 = 1, LOW_3 = 2, MED_1 = 3, MED_2 = 4, MED_3 = 5, HIGH_1 = 6, HIGH_2 = 7, HIGH_3 = 8 }
	
		
	/// <summary>
	/// Maps a shape type to its required count. Only nonzero counts are added, and the descriptions
	/// use this map when GameShapeValue is -1.
	/// </summary>
	public Dictionary<ShapeType, int> Targets { get; set; }
	public int Parts { get; set; }		
	public DifficultyType Difficulty { get; set; }
	public int GameShapeValue { get; set; }
	
	public int shapeWidth { get; set; }
	public int shapeHeight { get; set; }
	
	public enum ScreenSize { NORMAL, NORMAL_PLUS, BIG5, BIG7, BIG6 }
	public ScreenSize screenSize { get; set; }	
	
	public int Hexagon { get; set; }
	
	public bool IsEqualShapes { get; set; }
	
	/// <summary>
	/// Indexed as (x, y, layer); true marks a filled slot.
	/// </summary>
	public Array3D<bool> Shape { get; set; }	
	/// <summary>
	/// Stays null when the JSON carries no solutions.
	/// </summary>
	public List<Array3D<bool>> Solutions { get; set; }
	
	/// <summary>
	/// Targets is created here so that injectTargets and the Count checks never meet null.
	/// </summary>
	internal Puzzle() {
		Targets = new Dictionary<ShapeType, int>();		
	}
	
    /// <summary>
    /// Get puzzle width. WITH invisible part width
    /// </summary>
    public int getShapeWidth()
    {
        return shapeWidth;
    }

    // Get puzzle height. WITH invisible part height
    public int getShapeHeight()
    {
        return shapeHeight;
    }
	
	/// <summary>
	/// The layer count is 2 in square mode and 3 in triangle mode. Any x, y or z outside the range
	/// returns false instead of reaching Shape; for example, x equal to the width returns false.
	/// </summary>
	public bool getSafeMatch(int x, int y, int z) {
		var maxPos = ShapeMode == ShapeModeType.SQUARE ? 2 : 3;
		if (x < getShapeWidth() && y < getShapeHeight() && z < maxPos && x >= 0 && y >= 0) {
			return Shape.Get(x, y, z);
		}
		return false;
	}
	
	public static Puzzle readFromJSON(PuzzleJSON puzzleJSON, int level)
	{
		var puzzle = new Puzzle
		{
			Name = puzzleJSON.name,
			Difficulty = puzzleJSON.difficulty,			
            shapeWidth = puzzleJSON.shapeWidth,
            shapeHeight = puzzleJSON.shapeHeight,
			ShapeMode = puzzleJSON.shapeMode,
			GameShapeValue = puzzleJSON.gameShapeValue,
			gameMode = puzzleJSON.gameMode,
			GameModeValue = puzzleJSON.gameModeValue,
			Hexagon = puzzleJSON.hexagon,
			screenSize = puzzleJSON.screenSize,
			Parts = puzzleJSON.parts,
			IsEqualShapes = puzzleJSON.isEqualShapes
		};
		// Without a targets object, Targets stays empty and the description falls through to the
		// parts wording.
		if (puzzleJSON.targets != null) {
			injectTargets(puzzle, puzzleJSON.targets.QUADRANGLE, ShapeType.QUADRANGLE);
			injectTargets(puzzle, puzzleJSON.targets.TRIANGLE, ShapeType.TRIANGLE);
			injectTargets(puzzle, puzzleJSON.targets.SQUARE, ShapeType.SQUARE);
			injectTargets(puzzle, puzzleJSON.targets.HEXAGON, ShapeType.HEXAGON);
		}
		var descriptions = getStringArray("descriptions");
		// With 10 stored descriptions, levels 0–9 use the stored text and level 10 onward gets a
		// generated one.
		if (level >= descriptions.Length) {
			// Languages starting with "Ru" or "En" get generateDescription's plural-aware wording.
			// All others get the format-string version.
			if (Localization.CurrentLanguage.StartsWith("Ru") || Localization.CurrentLanguage.StartsWith("En")) {
				puzzle.Description = generateDescription(puzzle);
			} else {
				puzzle.Description = generateDescriptionI18N(puzzle);
			}
		} else {
			puzzle.Description = descriptions[level];
		}
		// Shape is decoded after the size and mode fields are copied. If the JSON width or height
		// is zero, decodeShape derives and stores the size, and the solution loop below reuses
		// that stored size.
		puzzle.Shape = decodeShape(puzzleJSON.shape, puzzle);
		var solutions = puzzleJSON.solutions;
		if(solutions != null) {
			var list = new List<Array3D<bool>>();
			for (int i = 0, isize = solutions.Length; i < isize; i++) {
				list.Add(decodeShape(solutions[i], puzzle));
			}
			puzzle.Solutions = list;
		}
		return puzzle;
	}
	
	/// <summary>
	/// A zero count is skipped. Dictionary.Add would throw on a repeated key, but readFromJSON
	/// injects each type once into a fresh puzzle.
	/// </summary>
	private static void injectTargets(Puzzle puzzle, int shapes, ShapeType shapeType) {
		if (shapes != 0) {
			puzzle.Targets.Add(shapeType, shapes);
		}
	}
	
	/// <summary>
	/// Derives grid size from the strings and stores it on the puzzle, then decodes. Width is the
	/// first string's length (half of it in triangle mode), height half the string count; both
	/// dimensions get 3 extra cells. Example: 18 strings of 8 chars in square mode → width 8 + 3 =
	/// 11, height 18 / 2 + 3 = 12.
	/// </summary>
	public static Array3D<bool> decodeShapeWithoutSize(string[] shapeStrings, Puzzle puzzle)
	{
		var modeType = puzzle.ShapeMode;
		// Requires a non-empty array; the first string's length sets the width for all strings.
		var stringLength = shapeStrings[0].Length;
		var realShapeWidth = -1;
		switch (modeType){
		    case ShapeModeType.SQUARE:
		        realShapeWidth = stringLength;
			    break;
		    case ShapeModeType.TRIANGLE:
		        realShapeWidth = stringLength / 2;
			    break;
        }
		// Integer division drops an odd leftover string: 7 strings give a height of 3 + 3 = 6.
		var height = shapeStrings.Length / 2;
		height += 3;
		realShapeWidth += 3;
		puzzle.shapeWidth = realShapeWidth;
		puzzle.shapeHeight = height;		
		return decodeShape(shapeStrings, puzzle);
	}


    /// <summary>
    /// Turns the string rows into an Array3D sized from the puzzle's stored width and height. The
    /// layout of the strings depends on ShapeMode.
    /// </summary>
    public static Array3D<bool> decodeShape(string[] shapeStrings, Puzzle puzzle)
    {
    	var width = puzzle.getShapeWidth();
    	var height = puzzle.getShapeHeight();
    	var modeType = puzzle.ShapeMode;
    	// decodeShapeWithoutSize stores a width and height of at least 3 before it calls back
    	// here, so this recursion ends after one round.
    	if (width == 0 || height == 0) {
    		return decodeShapeWithoutSize(shapeStrings, puzzle);
    	}
    	
    	// shape stays null only if ShapeMode is neither SQUARE nor TRIANGLE.
    	Array3D<bool> shape = null;
    	
    	var rowSize = shapeStrings.Length;    	 	
        switch (modeType)
        {
            case ShapeModeType.SQUARE:
            	// Each pair of strings forms one grid row. An even-indexed string fills layer 0
            	// and an odd one fills layer 1, and any non-space character counts as filled.
            	// Example: string 5, char 2 gives Set(2, 2, 1).
            	shape = new Array3D<bool>(width, height, 2);
            	for (int row = 0; row < rowSize; row++) 
            	{
					var shapeRowString = shapeStrings[row];
					var chars = shapeRowString.ToCharArray();
					// Each string must be no longer than width, since Array3D checks only the flat
					// index.
					for (int col = 0; col < chars.Length; col++)
					{
						var value = chars[col];
						if (value != ' ')
						{
							shape.Set(col, row / 2, row % 2 == 0 ? 0 : 1, true);
						}
					}
                }
                break;
            case ShapeModeType.TRIANGLE:
            	// In this mode '.' and '*' mean empty. Strings are read from last to first; each
            	// pair of strings is one row (y = n / 2) and each pair of chars is one column (x =
            	// col / 2).
            	shape = new Array3D<bool>(width, height, 3);
            	for (int n = rowSize - 1; n >= 0; n--)
            	{
            		var shapeRowString = shapeStrings[n];
            		var chars = shapeRowString.ToCharArray();
            		for (int col = 0; col < chars.Length; col++)
            		{
            			var value = chars[col];
            			if (value != '.' && value != '*')
            			{
							// Even strings write layer 2 and only at even char positions. Odd
							// strings write layer 0 for '/' and layer 1 for any other char.
							// Examples: string 3, char 5 '/' gives Set(2, 1, 0); string 2, char 4
							// gives Set(2, 1, 2).
							var isUp = n % 2 == 0;	
							if (isUp && (col % 2 != 0)) {
								continue;
							}
							shape.Set(col / 2,
		  					  		  n / 2,
						  		 	 (isUp ? 2 : (value == '/') ? 0 : 1),
						  		 	 true);
						}
            		}
            	}                
                break;
        }
        return shape;
    }

	/// <summary>
	/// Formats the game-mode message with GameModeValue, then adds one of three endings: the shape
	/// count when GameShapeValue is not -1, the per-type target list, or the count of equal parts.
	/// The result ends with ".".
	/// </summary>
	private static string generateDescriptionI18N(Puzzle puzzle) {
		var description = getString(getMsgId(puzzle.gameMode));
		description = string.Format(description, puzzle.GameModeValue) + " ";
		var gameShapeValue = puzzle.GameShapeValue;
		if (gameShapeValue != -1)
		{
			description += string.Format(getString(getMsgId(puzzle.ShapeMode)), gameShapeValue);
			description += puzzle.IsEqualShapes ? " " + getString("equal") : string.Empty;
		}
		else if (puzzle.Targets.Count != 0)
		{
			var size = puzzle.Targets.Count;
			var i = 0;
			foreach (var entry in puzzle.Targets)
			{
				i++;
				description += string.Format(getString(getMsgId(entry.Key)), entry.Value);
				// Every target except the last is followed by ", ".
				description += i < size - 1 ? ", " : i == size - 1 ? ", " : string.Empty;
			}
		}
		else
		{
			description += string.Format(getString("equalParts"), puzzle.Parts);
		}
		description += ".";
		return description;
	}

	/// <summary>
	/// Uses the same three branches as the I18N version but assembles the words itself, choosing
	/// word forms from plural arrays. An undefined array adds an empty string instead of failing.
	/// </summary>
	private static string generateDescription(Puzzle puzzle) {
		var description = string.Empty;
		switch (puzzle.gameMode) {
		case GameMode.MOVE:
			description += getString("move");
			break;
		case GameMode.ADD:
			description += getString("add");
			break;
		case GameMode.REMOVE:
			description += getString("remove");
			break;
		}
		var gameModeValue = puzzle.GameModeValue;
		var matchstickPluralForms = getStringArray("matchstickPluralForms");
		// When matchstickPluralForms is undefined, the count and the "toGet" word are left out
		// entirely.
		if (matchstickPluralForms.Length > 0) {
			description += " " + gameModeValue + " " +
    			 		   matchstickPluralForms[getPluralForm(gameModeValue)] + " " +
    			 		   getString("toGet") + " ";
		}
		var gameShapeValue = puzzle.GameShapeValue;
		if (gameShapeValue != -1)
		{
			description += gameShapeValue + " ";
			description += puzzle.IsEqualShapes ? getRightPluralForm("equalPluralForms", gameShapeValue) + " " : string.Empty;
			switch (puzzle.ShapeMode)
			{
			case ShapeModeType.TRIANGLE:
				description += getRightPluralForm("trianglePluralForms", gameShapeValue);
				break;
			case ShapeModeType.SQUARE:
				description += getRightPluralForm("squarePluralForms", gameShapeValue);
				break;
			}
		}
		else if (puzzle.Targets.Count != 0)
		{
			var size = puzzle.Targets.Count;
			int i = 0;			
			foreach (var entry in puzzle.Targets)
			{
				i++;
				description += entry.Value + " ";
				switch (entry.Key)
				{
				case ShapeType.SQUARE:
					description += getRightPluralForm("squarePluralForms", entry.Value);
					break;
				case ShapeType.TRIANGLE:
					description += getRightPluralForm("trianglePluralForms", entry.Value);
					break;
				case ShapeType.QUADRANGLE:
					description += getRightPluralForm("rhombusPluralForms", entry.Value);
					break;
				case ShapeType.HEXAGON:
					description += getRightPluralForm("hexagonPluralForms", entry.Value);
					break;
				}
				// Three targets give "A, B and C", two give "A and B", and one gives "A" with no
				// separator.
				description += i < size - 1 ? ", " : i == size - 1 ? " " + getString("and") + " " : string.Empty;
			}
		}
		else
		{
			var parts = puzzle.Parts;			
			description += getString("figureDividedInto") + " " + parts + " " +
						   getRightPluralForm("equalPluralForms", parts) + " " +
						   getRightPluralForm("partPluralForms", parts);
		}
		description += ".";
		return description;
	}
	
	/// <summary>
	/// Returns array[getPluralForm(n)], or an empty string if the array is undefined. Because n ==
	/// 1 maps to index 3, each array needs at least four entries.
	/// </summary>
	private static string getRightPluralForm(string arrayId, int pluralFormIndex) {
		var array = getStringArray(arrayId);
		if (array.Length == 0) {
			return string.Empty;
		}
		return array[getPluralForm(pluralFormIndex)];
	}
	
	private static string getString(string id) {
		return Localization.Get(id);
	}
	
	/// <summary>
	/// Reads the count from id + "_length", then looks up id_0 to id_{length-1}. If the count does
	/// not parse, length stays 0 and the array is empty.
	/// </summary>
	private static string[] getStringArray(string id) {
		var smartStrings = new List<string>();
		int length;
		int.TryParse(Localization.Get(id + "_length"), out length);
		for (var i = 0; i < length; i++) {
			smartStrings.Add(Localization.Get(id + "_" + i));
		}
		return smartStrings.ToArray();
	}
	
	/// <summary>
	/// Returns 3 for exactly 1. Otherwise it returns 0 for numbers ending in 1 except 11 (21, 101),
	/// 1 for numbers ending in 2–4 except 12–14 (3, 22), and 2 for everything else (0, 5, 11, 12).
	/// </summary>
	private static int getPluralForm(int n) {
		if (n == 1) {
			return 3;
		}
		return (n % 10 == 1) && (n % 100 != 11) ? 0 : (n % 10 >= 2 && n % 10 <= 4 && (n % 100 < 10 || n % 100 >= 20)) ? 1 : 2;
	}

	/// <summary>
	/// These overloads map enum values to localization keys. Any value without a case throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	private static string getMsgId(GameMode mode)
	{
		switch (mode)
		{
		case GameMode.REMOVE:
			return "removeMsg";
		case GameMode.MOVE:
			return "moveMsg";
		case GameMode.ADD:
			return "addMsg";
		default:
			throw new ArgumentOutOfRangeException("mode");
		}
	}

	private static string getMsgId(ShapeModeType mode)
	{
		switch (mode)
		{
		case ShapeModeType.SQUARE:
			return "squaresMsg";
		case ShapeModeType.TRIANGLE:
			return "trianglesMsg";
		default:
			throw new ArgumentOutOfRangeException("mode");
		}
	}
	
	/// <summary>
	/// QUADRANGLE uses the "rhombsMsg" key, matching "rhombusPluralForms" in generateDescription.
	/// </summary>
	private static string getMsgId(ShapeType mode)
	{
		switch (mode)
		{
		case ShapeType.SQUARE:
			return "squaresMsg";
		case ShapeType.TRIANGLE:
			return "trianglesMsg";
		case ShapeType.HEXAGON:
			return "hexagonsMsg";
		case ShapeType.QUADRANGLE:
			return "rhombsMsg";			
		default:
			throw new ArgumentOutOfRangeException("mode");
		}
	}
}

/// <summary>
/// Holds a count per shape type; 0 means no target of that type.
/// </summary>
public class TargetsJSON {
	public TargetsJSON() {}		
	public int QUADRANGLE { get; set; }
	public int SQUARE { get; set; }
	public int TRIANGLE { get; set; }
	public int HEXAGON { get; set; }
}

public class PuzzleJSON {
    /// <summary>
    /// Sets hexagon and gameShapeValue to -1 so they read as unset unless the input sets them. A
    /// gameShapeValue of -1 steers the descriptions to targets or parts.
    /// </summary>
    public PuzzleJSON() {
    	hexagon = -1;
    	gameShapeValue = -1;
    }
	public string name { get; set; }
	public Puzzle.DifficultyType difficulty { get; set; }
	public TargetsJSON targets { get; set; }
	public int parts { get; set; }
	//stores shape array width
	public int shapeWidth { get; set; }
	//stores shape array height
	public int shapeHeight { get; set; }
	//stores shape as string array
	public string[] shape { get; set; }
	//стороны квадрата или треугольника
	public Puzzle.ShapeModeType shapeMode { get; set; }
	public Puzzle.GameMode gameMode { get; set; }
	public int gameShapeValue { get; set; }	
	public int gameModeValue { get; set; }
	public int hexagon { get; set; }
	//узнать равны ли полученные фигуры
	public bool isEqualShapes { get; set; }
	/// <summary>
	/// Each entry uses the same string format as shape and is decoded with the puzzle's size.
	/// </summary>
	public string[][] solutions { get; set; }
	public Puzzle.ScreenSize screenSize { get; set; } 
}

}
