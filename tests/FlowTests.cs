/*
 * End-to-end checks that drive the game through the Game helper, clicking numbered screen items
 * and pressing escape, then asserting on the returned screen text, the captured log and, for the
 * level list, the LevelsView found in the scene. Each test boots a fresh game in its own temporary
 * save folder, unless it first writes save.json into a folder, which is how progress, a corrupt
 * save and the no-ads flag are set up. Some tests start a second Game on the same folder to check
 * what survives a restart.
 */
using System.IO;
using System.Linq;
using MeldeFen.Matches.View;
using UnityEngine;
using Xunit;

public class FlowTests
{
    private static LevelsView Levels
    {
        // Looked up on every access, so it reflects the level list of the game booted now rather
        // than one cached from an earlier test.
        get { return Object.FindObjectOfType<LevelsView>(); }
    }

    private static int SelectedDot()
    {
        // Index of the page dot marked selected, or -1 from FindIndex when none is.
        return Levels.Dots.Items.FindIndex(dot => dot.Selected);
    }

    [Fact]
    public void TitlePlayOpensModeSelectAndEscQuitsStoppingTheSession()
    {
        using (var game = new Game())
        {
            Assert.Contains("scenes: Title", game.Screen);
            Assert.NotNull(Object.FindObjectOfType<MeldeFen.Matches.StateHolder>());
            Assert.Contains("scenes: SelectMode", game.Click("Play"));
            game.Click("Shapes");
            // Level items carry their number in brackets, so "[1]" opens the first level of the
            // chosen mode.
            game.Click("[1]");
            Assert.Contains("GA: session started", game.Log);
            // Each escape climbs one screen: the board pauses, then mode select and title follow,
            // and a last escape on the title returns "quit" instead of a screen listing.
            Assert.Contains("scenes: Board Pause", game.Esc());
            Assert.Contains("scenes: SelectMode", game.Esc());
            Assert.Contains("scenes: Title", game.Esc());
            Assert.Equal("quit", game.Esc());
            Assert.EndsWith("GA: session stopped", game.Log.TrimEnd());
        }
    }

    [Fact]
    public void ModeSelectShowsTheBannerAndOpensTheLevelsOfTheChosenMode()
    {
        using (var game = new Game())
        {
            game.Click("Play");
            Assert.Contains("Ads: banner shown", game.Log);
            game.Click("Shapes");
            // The two modes differ in level count, seen here as 8 page dots for Shapes against 22
            // for Numbers.
            Assert.Equal(8, Levels.Dots.Items.Count);
            game.Esc();
            game.Click("Numbers");
            Assert.Equal(22, Levels.Dots.Items.Count);
            game.Click("Back");
            Assert.Contains("scenes: Title", game.Esc());
        }
    }

    [Fact]
    public void LevelListPagesClampAndOnlyOpenCellsOpenTheBoard()
    {
        using (var game = new Game())
        {
            game.Click("Play");
            var screen = game.Click("Shapes");
            // A fresh save shows a page of 20 level items with only the first open, so 19 carry
            // the locked marker.
            Assert.Equal(20, screen.Split('\n').Count(l => l.Contains("LevelItem")));
            Assert.Equal(19, screen.Split('\n').Count(l => l.Contains("[level_locked]")));
            // Clicking a locked item leaves the game on the level list.
            Assert.Contains("scenes: Levels", game.Click("[level_locked]"));
            game.Click("Prev");
            // Prev on the first page stays at dot 0 instead of wrapping or going negative.
            Assert.Equal(0, SelectedDot());
            for (var i = 0; i < 9; i++)
            {
                screen = game.Click("Next");
            }
            // Nine Next clicks from page 0 stop at 7, the last of the 8 dots, so paging clamps at
            // both ends; that last page is fully locked.
            Assert.Equal(7, SelectedDot());
            Assert.Equal(20, screen.Split('\n').Count(l => l.Contains("[level_locked]")));
            game.Click("Prev");
            Assert.Equal(6, SelectedDot());
            Assert.Contains("scenes: SelectMode", game.Click("Back"));
            game.Click("Shapes");
            // Escape from the level list returns to mode select, just as the Back item does.
            Assert.Contains("scenes: SelectMode", game.Esc());
            game.Click("Shapes");
            Assert.Contains("scenes: Board", game.Click("[1]"));
        }
        // Seeding ShapesLevel 19 before boot opens level 20; with 20 items a page it sits on the
        // first page, so dot 0 stays selected.
        var folder = Directory.CreateTempSubdirectory("matches").FullName;
        File.WriteAllText(Path.Combine(folder, "save.json"), "{\"ShapesLevel\":19}");
        using (var game = new Game(folder))
        {
            game.Click("Play");
            Assert.Contains("[20]", game.Click("Shapes"));
            Assert.Equal(0, SelectedDot());
        }
    }

    [Fact]
    public void LevelsReachedStayOpenAfterARestart()
    {
        string folder;
        using (var game = new Game())
        {
            folder = game.SaveFolder;
            game.OpenLevel("Shapes", 1);
            // Opening a level writes no save; the file appears only once the win view is clicked.
            Assert.False(File.Exists(Path.Combine(folder, "save.json")));
            game.PlayToSolution();
            game.Click("WinView");
            Assert.Contains("\"ShapesLevel\":1", File.ReadAllText(Path.Combine(folder, "save.json")));
        }
        // A second game on the same folder reads that save, so level 2 now shows open.
        using (var game = new Game(folder))
        {
            game.Click("Play");
            Assert.Contains("[2]", game.Click("Shapes"));
        }
    }

    [Fact]
    public void InTheEditorNoPreferencesAreReadAndTheSaveIsWrittenAtStart()
    {
        // The platform is static and shared with later tests, which is why the finally block sets
        // Android back.
        Application.platform = RuntimePlatform.LinuxEditor;
        try
        {
            using (var game = new Game())
            {
                Assert.True(File.Exists(Path.Combine(game.SaveFolder, "save.json")));
                // Game sets English before boot, so Russian here shows the editor start replaced
                // that language.
                Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
                Assert.Contains("scenes: SelectMode", game.Click("Play"));
            }
        }
        finally
        {
            Application.platform = RuntimePlatform.Android;
        }
    }

    [Fact]
    public void CorruptSaveIsLoggedAndTheGameStartsFromThePreferences()
    {
        var folder = Directory.CreateTempSubdirectory("matches").FullName;
        File.WriteAllText(Path.Combine(folder, "save.json"), "{ not json");
        using (var game = new Game(folder))
        {
            // The parse failure is only logged: the game still boots with just level 1 open and
            // leaves the broken file untouched.
            Assert.Contains("Exception: JsonReaderException", game.Log);
            game.Click("Play");
            Assert.Equal(19, game.Click("Shapes").Split('\n').Count(l => l.Contains("[level_locked]")));
            Assert.Equal("{ not json", File.ReadAllText(Path.Combine(folder, "save.json")));
        }
    }

    [Fact]
    public void AdsAreRequestedAtStartAndTheBannerFollowsTheScreens()
    {
        using (var game = new Game())
        {
            // All three ad kinds are requested during boot, and the banner stays hidden on the
            // title until Play shows it as the latest log entry.
            Assert.Contains("Ads: initialized", game.Log);
            Assert.Contains("Ads: rewarded video requested", game.Log);
            Assert.Contains("Ads: banner requested", game.Log);
            Assert.Contains("Ads: interstitial requested", game.Log);
            Assert.Contains("Ads: banner hidden", game.Log);
            game.Click("Play");
            Assert.EndsWith("Ads: banner shown", game.Log.TrimEnd());
        }
    }

    [Fact]
    public void NoAdsSaveKeepsTheBannerAway()
    {
        var folder = Directory.CreateTempSubdirectory("matches").FullName;
        // With IsNoAds set, the banner is neither requested nor shown.
        File.WriteAllText(Path.Combine(folder, "save.json"), "{\"IsNoAds\":true}");
        using (var game = new Game(folder))
        {
            game.Click("Play");
            Assert.DoesNotContain("Ads: banner shown", game.Log);
            Assert.DoesNotContain("Ads: banner requested", game.Log);
        }
    }

    [Fact]
    public void AnalyticsLogsScreensAndEveryEngineException()
    {
        using (var game = new Game())
        {
            // There is no item 99, so the click fails with an ArgumentOutOfRangeException that
            // analytics reports by its type name.
            game.Do("click 99");
            Assert.Contains("GA: session started", game.Log);
            Assert.Contains("GA: exception Exception_ArgumentOutOfRangeException", game.Log);
            game.Click("Play");
            game.Click("Numbers");
            game.Click("[1]");
            // Screen names join the mode and the level number padded to five digits.
            Assert.Contains("GA: screen Numbers_00001", game.Log);
            // Only one analytics object exists after boot and a level load.
            Assert.Single(Object.FindObjectsOfType<GoogleAnalyticsV4>());
            // The quit command ends the analytics session just as the escape chain in the first
            // test does.
            game.Do("quit");
            Assert.EndsWith("GA: session stopped", game.Log.TrimEnd());
        }
    }
}
