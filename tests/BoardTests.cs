/*
 * Tests drive the game through a Game host object: they open a level, tap grid places or click
 * named items, and assert on the returned screen text, the log, the objects in the scene and the
 * save file. Two helpers count the matches on the board and those lifted into the hand. Each test
 * creates its own Game in a using block, so it is disposed when the test ends.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Domain;
using MeldeFen.Matches.View;
using UnityEngine;
using Xunit;
using static Assets.Scripts.Geometry.AbstractGrid.Position;

public class BoardTests
{
    private static int MatchesOnBoard
    {
        // Counts only the board's children whose names begin with "Match", which leaves out the
        // "Place" slots that share the same parent.
        get { return BoardView.Instance.GameBoard.transform.Cast<Transform>().Count(t => t.name.StartsWith("Match")); }
    }

    private static int InHand
    {
        // The matches that have been lifted and not yet put down anywhere.
        get { return BoardView.Instance.MatchStackItems.Items.Count; }
    }

    [Fact]
    public void ShapesBoardLoadsTheLevelWithItsFigureBriefAndScreenName()
    {
        using (var game = new Game())
        {
            var screen = game.OpenLevel("Shapes", 1);
            Assert.Contains("LevelText: Level: 1", screen);
            Assert.Contains("Brief: Move 2 matchsticks to get 2 squares.", screen);
            Assert.Contains("GA: screen Shapes_00001", game.Log);
            Assert.Equal(8, MatchesOnBoard);
            var places = BoardView.Instance.GameBoard.transform.Cast<Transform>().Where(t => t.name.StartsWith("Place")).ToList();
            // Two families of 5 by 6 places give 30 + 30 = 60 slots on the Shapes board.
            Assert.Equal(5 * 6 + 6 * 5, places.Count);
            // The 8 places drawn at a quarter alpha are the 8 matches of the starting figure.
            Assert.Equal(8, places.Count(t => t.GetComponent<UISprite>().Alpha == 0.25f));
        }
    }

    [Fact]
    public void EveryShapePuzzleIsWonByTapsInExactlyItsMoves()
    {
        using (var game = new Game())
        {
            game.OpenLevel("Shapes", 1);
            // Solves all 8 Shapes levels in one run; clicking WinView moves to the next level, and
            // after level 8 nothing is clicked.
            for (var level = 1; level <= 8; level++)
            {
                Assert.Contains("LevelText: Level: " + level, game.Screen);
                game.PlayToSolution();
                Assert.Contains("Solved!", game.Screen);
                if (level < 8)
                {
                    game.Click("WinView");
                }
            }
        }
    }

    [Fact]
    public void MoveLiftsAndPlacesCountingOnlyTheInitialFigure()
    {
        using (var game = new Game())
        {
            game.OpenLevel("Shapes", 1);
            // Lifting a match from the figure counts 1 of 2 moves, and putting it on an empty
            // place leaves the count at 1/2.
            Assert.Contains("MovesCount: 1/2", game.Tap(1, 0, Horizontal_Left));
            Assert.Equal(1, InHand);
            Assert.Contains("MovesCount: 1/2", game.Tap(1, 0, Vertical_Center));
            Assert.Equal(0, InHand);
            // Lifting the moved match again still reads 1/2, while returning it to its first place
            // brings the count back to 0/2.
            Assert.Contains("MovesCount: 1/2", game.Tap(1, 0, Vertical_Center));
            Assert.Contains("MovesCount: 0/2", game.Tap(1, 0, Horizontal_Left));
            game.Tap(0, 0, Horizontal_Left);
            game.Tap(1, 0, Horizontal_Left);
            // Two lifted matches use up both moves, so a third lift is refused; the hand keeps 2
            // and 8 - 2 = 6 remain on the board.
            Assert.Contains("MessageText(Clone): No more moves", game.Tap(2, 0, Horizontal_Left));
            Assert.Equal(2, InHand);
            Assert.Equal(6, MatchesOnBoard);
        }
    }

    [Fact]
    public void RemovePutsMatchesBackOnlyIntoTheFigureAndAddOnlyAdds()
    {
        using (var game = new Game())
        {
            game.OpenLevel("Shapes", 1);
            game.PlayToSolution();
            game.Click("WinView");
            game.Tap(0, 0, Horizontal_Left);
            // On level 2, after these two taps the count reads 1/2 with one match in hand, and the
            // next tap on (0, 0) brings the count to 0/2 and empties the hand.
            Assert.Contains("MovesCount: 1/2", game.Tap(2, 0, Horizontal_Left));
            Assert.Equal(1, InHand);
            Assert.Contains("MovesCount: 0/2", game.Tap(0, 0, Horizontal_Left));
            Assert.Equal(0, InHand);
            game.PlayToSolution();
            game.Click("WinView");
            // Level 3 starts with 3 matches already in hand.
            Assert.Equal(3, InHand);
            // On this level a tap on (0, 0) is refused with a message, since matches can only be
            // added.
            Assert.Contains("MessageText(Clone): You can only add matches", game.Tap(0, 0, Horizontal_Left));
            Assert.Contains("MovesCount: 2/3", game.Tap(2, 0, Horizontal_Left));
            // Reaching 3 of 3 moves here does not win the level.
            Assert.Contains("MovesCount: 3/3", game.Tap(2, 0, Horizontal_Left));
            Assert.DoesNotContain("Solved!", game.Screen);
        }
    }

    [Fact]
    public void NumbersBoardReadsTheSumAndTogglesTheSign()
    {
        using (var game = new Game())
        {
            var screen = game.OpenLevel("Numbers", 1);
            Assert.Contains("Brief: Move 1 match to make the sum right", screen);
            // The first Numbers board starts with 6 + 2 + 4 + 4 + 2 = 18 matches, so lifting one
            // leaves 17.
            Assert.Equal(6 + 2 + 4 + 4 + 2, MatchesOnBoard);
            Assert.Contains("MovesCount: 1/1", game.Tap(1, 4, Vertical_Center));
            Assert.Equal(17, MatchesOnBoard);
            Assert.Contains("MovesCount: 0/1", game.Tap(1, 4, Vertical_Center));
            game.Tap(0, 4, Horizontal_Left);
            Assert.DoesNotContain("Solved!", game.Tap(6, 3, Horizontal_Left));
            game.Tap(6, 3, Horizontal_Left);
            // The first Numbers level is only reported as solved after the third of these taps,
            // not after the second.
            Assert.Contains("Solved!", game.Tap(1, 3, Vertical_Center));

            game.Click("WinView");
            Assert.Contains("Brief: Move 2 matches to make the sum right", game.Screen);
            game.Tap(1, 3, Vertical_Center);
            game.Tap(0, 4, Vertical_Center);
            game.Tap(0, 4, Horizontal_Left);
            Assert.DoesNotContain("Solved!", game.Screen);
            Assert.Contains("Solved!", game.Tap(6, 4, Vertical_Center));

            game.Click("WinView");
            Assert.Contains("MovesCount: 1/1", game.Tap(2, 3, Vertical_Center));
            Assert.Equal(1, InHand);
            Assert.Contains("Solved!", game.Tap(0, 4, Horizontal_Left));

            game.Click("WinView");
            game.Tap(2, 4, Vertical_Center);
            Assert.Equal(0, InHand);
            game.Tap(6, 3, Horizontal_Left);
            Assert.Contains("Solved!", game.Tap(2, 4, Horizontal_Left));
        }
    }

    [Fact]
    public void WinNextSavesTheLevelAndEverySeventhLevelShowsAnInterstitial()
    {
        // The save file says Shapes level 6 is done, so level 7 can be opened directly.
        var folder = Directory.CreateTempSubdirectory("matches").FullName;
        File.WriteAllText(Path.Combine(folder, "save.json"), "{\"ShapesLevel\":6}");
        using (var game = new Game(folder))
        {
            game.OpenLevel("Shapes", 7);
            game.PlayToSolution();
            Assert.DoesNotContain("Ads: interstitial shown", game.Log);
            // Going on from level 7 shows an interstitial ad and writes level 7 into the save.
            Assert.Contains("LevelText: Level: 8", game.Click("WinView"));
            Assert.Contains("Ads: interstitial shown", game.Log);
            Assert.Contains("\"ShapesLevel\":7", File.ReadAllText(Path.Combine(folder, "save.json")));
            game.Esc();
            game.Esc();
            // Two Esc presses lead back to where "Shapes" and then "[1]" can be clicked, so level
            // 1 is replayed.
            game.Click("Shapes");
            game.Click("[1]");
            game.PlayToSolution();
            game.Click("WinView");
            // Winning the earlier level again leaves the saved value at 7.
            Assert.Contains("\"ShapesLevel\":7", File.ReadAllText(Path.Combine(folder, "save.json")));
        }
    }

    [Fact]
    public void TopButtonsReopenTheBriefRestartAndPause()
    {
        using (var game = new Game())
        {
            game.OpenLevel("Shapes", 1);
            // A click on BriefView hides the brief, and the "[button_i]" button brings it back.
            Assert.DoesNotContain("Brief:", game.Click("BriefView"));
            Assert.Contains("Brief: Move 2 matchsticks", game.Click("[button_i]"));
            game.Tap(1, 0, Horizontal_Left);
            // Restart clears the move counter and returns all 8 matches to the board with an empty
            // hand.
            var screen = game.Click("[button_r]");
            Assert.DoesNotContain("MovesCount", screen);
            Assert.Equal(8, MatchesOnBoard);
            Assert.Equal(0, InHand);
            // Pause is loaded on top of the board, so both scenes are listed.
            Assert.Contains("scenes: Board Pause", game.Click("[button_ii]"));
        }
    }

    [Fact]
    public void PauseShowsTheSolutionGoesToLevelsAndCloses()
    {
        using (var game = new Game())
        {
            game.OpenLevel("Shapes", 1);
            game.Click("[button_ii]");
            var screen = game.Click("[Solution]");
            Assert.DoesNotContain("[Levels]", screen);
            Assert.DoesNotContain("[Solution]", screen);
            // The solution drawer holds the 8 matches of the answer, 4 of them turned by -90
            // degrees.
            var drawn = Object.FindObjectOfType<SolutionDrawer>().transform.Cast<Transform>().ToList();
            Assert.Equal(8, drawn.Count);
            Assert.Equal(4, drawn.Count(t => t.localEulerAngles.z == -90));
            // The trailing newline checks that Board is the only scene left once Back is clicked.
            Assert.Contains("scenes: Board\n", game.Click("[Back]"));
            game.Click("[button_ii]");
            Assert.Contains("scenes: Levels", game.Click("[Levels]"));
            game.Esc();
            game.Click("Numbers");
            game.Click("[1]");
            game.Click("[button_ii]");
            // On a Numbers level the solution is given as text.
            Assert.Contains("SolutionText: 0+4=4", game.Click("[Solution]"));
        }
    }

    [Fact]
    public void BoardSceneSetsPortraitRotationAndDropsTheLandscapeLayout()
    {
        using (var game = new Game())
        {
            game.OpenLevel("Shapes", 1);
            Assert.Null(GameObject.Find("Landscape"));
            Assert.NotNull(GameObject.Find("Portrait (origin)"));
            // Only the two portrait orientations may auto-rotate on the board.
            Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
            Assert.True(Screen.autorotateToPortrait && Screen.autorotateToPortraitUpsideDown);
            Assert.False(Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);
        }
    }

    [Fact]
    public void HintsAreSpentDownToZeroAndCommitSavesThroughTheBoard()
    {
        using (var game = new Game())
        {
            game.OpenLevel("Shapes", 1);
            // One hint, with the last free hint taken 23 hours ago: the first spend succeeds and
            // the second finds none.
            var status = new Status { hints = 1, lastTimeGotFreeDate = System.DateTime.UtcNow.AddHours(-23) };
            var spent = "";
            status.SpendHint(() => spent += "ok ", () => spent += "none ");
            status.SpendHint(() => spent += "ok ", () => spent += "none ");
            Assert.Equal("ok none ", spent);
            Assert.Equal(0, status.hints);
            Assert.False(status.HasFree);
            // At 25 hours a free hint is available again, though at 23 hours it was not.
            status.lastTimeGotFreeDate = System.DateTime.UtcNow.AddHours(-25);
            Assert.True(status.HasFree);
            MeldeFen.Matches.StateHolder.Instance.Save.NumbersLevel = 5;
            // Commit writes the whole save, including a level set on the StateHolder, to save.json
            // in the game's save folder.
            status.Commit();
            Assert.Contains("\"NumbersLevel\":5", File.ReadAllText(Path.Combine(game.SaveFolder, "save.json")));
        }
    }
}
