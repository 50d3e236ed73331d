/*
 * Checks the puzzle rules beneath the screens: how level descriptions come out in each language,
 * how stored shapes decode into match slots, and how the square and triangle grids count the
 * shapes a set of matches forms. Levels are loaded from the bundled puzzle list by index and
 * parsed with Puzzle.readFromJSON. Grid counting is reached through two small subclasses that fill
 * a fixed-size grid with chosen matches and expose the protected counting methods.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Geometry;
using Assets.Scripts.Geometry.Square;
using Assets.Scripts.Geometry.Triangle;
using Assets.Scripts.Utils;
using I2.Loc;
using Xunit;

public class RuleTests
{
    private static string Describe(string language, int level)
    {
        // The language is switched only around parsing and reading the description; finally
        // restores English even if parsing throws, so later tests keep the language they expect.
        LocalizationManager.CurrentLanguage = language;
        try
        {
            return Puzzle.readFromJSON(MatchesFileUtils.LoadPuzzles()[level], level).Description;
        }
        finally
        {
            LocalizationManager.CurrentLanguage = "English";
        }
    }

    [Fact]
    public void EnglishDescriptionsAreHandWrittenOrGeneratedWithPlurals()
    {
        // Level indices are zero-based, so index 0 is the first puzzle in the list.
        Assert.Equal("Move 2 matchsticks to get 2 squares.", Describe("English", 0));
        Assert.Equal("Remove 2 matchsticks to get 3 equal squares.", Describe("English", 1));
        Assert.Equal("Move 2 matchsticks to get the figure divided into 4 equal parts.", Describe("English", 4));
        Assert.Equal("Move 2 matchsticks to get 1 rhombus and 2 triangles.", Describe("English", 6));
    }

    [Fact]
    public void RussianDescriptionsPickThePluralSlotByCount()
    {
        // Russian nouns change form with the count, as the forms for 2 and 5 show.
        Assert.Equal("Переложите 2 спички, чтобы получилось 2 квадрата.", Describe("Russian", 0));
        Assert.Equal("Добавьте 3 спички чтобы получилось 3 квадрата.", Describe("Russian", 2));
        Assert.Equal("Переложите 2 спички чтобы получилось 5 треугольников.", Describe("Russian", 5));
        Assert.Equal("Переложите 2 спички чтобы получилось 1 ромб и 2 треугольника.", Describe("Russian", 6));
    }

    [Fact]
    public void OtherLanguagesBuildDescriptionsFromFormatStrings()
    {
        // German text is assembled from format pieces, with a colon after the verb phrase, rather
        // than from whole sentences.
        Assert.Equal("Lege 2 Hölzer um: 2 Quadrate.", Describe("German", 0));
        Assert.Equal("Entferne 2 Hölzer: 3 Quadrate gleich groß.", Describe("German", 1));
        Assert.Equal("Lege 2 Hölzer um: 1 Rauten, 2 Dreiecke.", Describe("German", 6));
        Assert.Equal("Lege 2 Hölzer um: die Figur in 4 gleiche Teile geteilt.", Describe("German", 4));
    }

    [Fact]
    public void ShapesDecodeIntoSlotsBySizeOrFromTheStrings()
    {
        var puzzles = MatchesFileUtils.LoadPuzzles();
        var square = Puzzle.readFromJSON(puzzles[0], 0);
        // Slots are addressed as column, row and position index; in level 0, row 0 has a
        // horizontal match at column 1 and a vertical one at column 3.
        Assert.True(square.Shape.Get(1, 0, (int)AbstractGrid.Position.Horizontal_Left));
        Assert.True(square.Shape.Get(3, 0, (int)AbstractGrid.Position.Vertical_Center));
        Assert.False(square.Shape.Get(1, 0, (int)AbstractGrid.Position.Vertical_Center));
        Assert.False(square.getSafeMatch(4, 0, 0));
        Assert.Single(square.Solutions);

        var triangle = Puzzle.readFromJSON(puzzles[5], 5);
        // Triangle levels use three positions per slot, including Right, which square slots with
        // only two positions don't use.
        Assert.True(triangle.Shape.Get(2, 0, (int)AbstractGrid.Position.Right));
        Assert.True(triangle.Shape.Get(2, 0, (int)AbstractGrid.Position.Vertical_Center));
        Assert.True(triangle.Shape.Get(1, 1, (int)AbstractGrid.Position.Horizontal_Left));
        Assert.False(triangle.Shape.Get(1, 0, (int)AbstractGrid.Position.Horizontal_Left));

        var numbers = NumberPuzzle.getSquareGridPuzzle();
        // The number-mode board is an 11 by 12 square grid.
        Assert.Equal(11, numbers.shapeWidth);
        Assert.Equal(12, numbers.shapeHeight);
        Assert.True(numbers.Shape.Get(7, 4, (int)AbstractGrid.Position.Vertical_Center));

        var wide = new Puzzle { ShapeMode = Puzzle.ShapeModeType.SQUARE };
        // The first string's underscores yield a horizontal match at column 5 of row 0, while the
        // second string, with only bars and spaces, gives none at column 1 of row 1.
        wide.Shape = Puzzle.decodeShapeWithoutSize(new[] { "______", "|    |" }, wide);
        Assert.True(wide.getSafeMatch(5, 0, (int)AbstractGrid.Position.Horizontal_Left));
        Assert.False(wide.getSafeMatch(1, 1, (int)AbstractGrid.Position.Horizontal_Left));
    }

    private class SquareProbe : SquareGrid
    {
        public SquareProbe(params (int, int, Position)[] matches)
        {
            // A 6 by 6 grid with two positions per slot holds only the listed matches, so each
            // count depends on the test's input alone.
            _col = 6;
            _row = 6;
            _pos = 2;
            positions = new Array3D<Match>(_col, _row, _pos);
            foreach (var (col, row, pos) in matches)
            {
                positions.Set(col, row, (int)pos, new Match());
            }
        }

        public int Count(bool isEqualShapes)
        {
            // Only the shapes field of the counting result is used.
            return calculateShapes(isEqualShapes).shapes;
        }
    }

    private class TriangleProbe : TriangleGrid
    {
        public TriangleProbe(IEnumerable<(int, int, int)> matches)
        {
            // Triangle probes use a 6 by 7 grid with three positions per slot.
            _col = 6;
            _row = 7;
            _pos = 3;
            positions = new Array3D<Match>(_col, _row, _pos);
            foreach (var (col, row, pos) in matches)
            {
                positions.Set(col, row, pos, new Match());
            }
        }

        public int[] Count()
        {
            // Result order: triangles of any size, triangles under the equal-shapes flag,
            // quadrangles, hexagons.
            return new[] { calculateShapes(false).shapes, calculateShapes(true).shapes, calculateQuadrangles().shapes, calculateHexagons().shapes };
        }
    }

    private static (int, int, AbstractGrid.Position)[] Block(int size)
    {
        // For each of size + 1 lines a and each of size cells b, one horizontal match at (b, a)
        // and one vertical at (a, b); size 2 yields 3 × 2 × 2 = 12 matches forming a 2 by 2 block
        // of squares.
        var range = Enumerable.Range(0, size + 1);
        return range.SelectMany(a => Enumerable.Range(0, size).SelectMany(b => new[]
            { (b, a, AbstractGrid.Position.Horizontal_Left), (a, b, AbstractGrid.Position.Vertical_Center) })).ToArray();
    }

    [Fact]
    public void SquaresCountNestedOnesUnlessEqual()
    {
        // A 2 by 2 block holds 4 unit squares and 1 large one, so 5, or 4 when only equal squares
        // count; a 3 by 3 block gives 9 + 4 + 1 = 14.
        Assert.Equal(5, new SquareProbe(Block(2)).Count(false));
        Assert.Equal(4, new SquareProbe(Block(2)).Count(true));
        Assert.Equal(14, new SquareProbe(Block(3)).Count(false));
        // Removing the four inner matches leaves only the outer square, counted once normally and
        // not at all under the equal-shapes flag.
        var outline = Block(2).Except(new[]
        {
            (0, 1, AbstractGrid.Position.Horizontal_Left), (1, 1, AbstractGrid.Position.Horizontal_Left),
            (1, 0, AbstractGrid.Position.Vertical_Center), (1, 1, AbstractGrid.Position.Vertical_Center)
        });
        Assert.Equal(1, new SquareProbe(outline.ToArray()).Count(false));
        Assert.Equal(0, new SquareProbe(outline.ToArray()).Count(true));
    }

    [Fact]
    public void TrianglesRhombiAndHexagonsAreCountedOnTheTriangleGrid()
    {
        var bigTriangle = new[] { (1, 0, 0), (1, 0, 1), (1, 1, 2), (1, 1, 0), (1, 1, 1), (0, 2, 2), (2, 1, 0), (2, 1, 1), (1, 2, 2) };
        // Nine matches give five triangles, four when only equal ones count, three quadrangles and
        // no hexagon.
        Assert.Equal(new[] { 5, 4, 3, 0 }, new TriangleProbe(bigTriangle).Count());
        var hexagon = new[] { (0, 0, 2), (1, 0, 1), (2, 1, 0), (0, 2, 2), (0, 1, 1), (0, 0, 0), (1, 1, 2), (1, 1, 0), (1, 1, 1), (0, 1, 2), (0, 0, 1), (1, 0, 0) };
        // Twelve matches give six triangles, six quadrangles and one hexagon.
        Assert.Equal(new[] { 6, 6, 6, 1 }, new TriangleProbe(hexagon).Count());
        var rhombus = new[] { (1, 0, 0), (1, 0, 1), (1, 1, 1), (2, 1, 0) };
        // Four matches form one quadrangle and no triangle.
        Assert.Equal(new[] { 0, 0, 1, 0 }, new TriangleProbe(rhombus).Count());
    }
}
