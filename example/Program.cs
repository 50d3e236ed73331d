// The console host: plays Unity's part for the game (its five scenes and prefabs, the frame loop, input from typed lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using I2.Loc;
using Items.Common;
using MeldeFen.Matches;
using MeldeFen.Matches.View;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Screen fills this with the clickables of the listing it prints, so the N in "click N" refers
    /// to the most recently printed screen; each call replaces the list rather than adding to it.
    /// </summary>
    private static List<tk2dUIItem> _clickables = new List<tk2dUIItem>();
    /// <summary>
    /// Prefab templates made once by BuildPrefabs and handed to the item containers each time the
    /// Levels, Board or Pause scene is built.
    /// </summary>
    private static LevelItem _levelItem;
    private static DotItem _dotItem;
    private static BoardTopButtonItem _topButton;
    private static MatchStackItem _stackItem;
    private static PauseButtonItem _pauseButton;
    private static GameObject _match;
    private static GameObject _place;

    /// <summary>
    /// Prints the first screen, then answers each input line with a new screen until the game quits
    /// or input ends; at end of input it still sends "quit", discarding the reply, so
    /// Application.Quit runs.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Boot());
        string line;
        // HasQuit is tested before ReadLine, so no further line is read after a quit.
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
        if (!Player.HasQuit)
        {
            Command("quit");
        }
    }

    /// <summary>
    /// Starts the game anew at the Title scene and returns the first screen.
    /// </summary>
    public static string Boot()
    {
        // BuildPrefabs fills the static prefab fields that BuildLevels, BuildBoard and BuildPause
        // read when their scenes are built, so it has to run before any scene is loaded.
        Player.Reset();
        BuildPrefabs();
        Player.RegisterScene("Title", BuildTitle);
        Player.RegisterScene("SelectMode", BuildSelectMode);
        Player.RegisterScene("Levels", BuildLevels);
        Player.RegisterScene("Board", BuildBoard);
        Player.RegisterScene("Pause", BuildPause);
        SceneManager.LoadScene("Title");
        // Frames are played before the screen is read, as after every command.
        return Run();
    }

    /// <summary>
    /// click N, tap X Y, esc or quit; then about two seconds of game time and the screen.
    /// </summary>
    public static string Command(string line)
    {
        // Runs of spaces are dropped, so "click   3" works; a blank line gives a null first word,
        // which falls to the help text and plays no frames.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                // N is 1-based: when the last screen listed "  1. Play", "click 1" calls
                // SimulateClick on _clickables[0].
                Player.Guard(() => _clickables[int.Parse(words[1]) - 1].SimulateClick());
                break;
            case "tap":
                Player.Guard(() =>
                {
                    // The coordinates are parsed with the invariant culture, so "12.5" reads as
                    // twelve and a half under any system locale; the position is set before the
                    // board click, so the click sees the tapped point.
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    BoardView.Instance.BoardUIItem.SimulateClick();
                });
                break;
            case "esc":
                Player.PressKey(KeyCode.Escape);
                break;
            case "quit":
                // Once Player.HasQuit is set, Run returns "quit" instead of a screen.
                Application.Quit();
                break;
            default:
                return "commands: click N, tap X Y, esc, quit";
        }
        return Run();
    }

    private static string Run()
    {
        // Plays as many frames as fit in two seconds of game time: with a FrameTime of 0.05 the
        // loop runs 40 frames, and it stops early once the game quits.
        for (var i = 0; i < 2 / Player.FrameTime && !Player.HasQuit; i++)
        {
            Player.Frame();
        }
        return Player.HasQuit ? "quit" : Screen();
    }

    /// <summary>
    /// The screen has three parts: the loaded scene names, every active TextMeshPro with non-empty
    /// text, and the numbered clickables.
    /// </summary>
    private static string Screen()
    {
        var screen = new StringBuilder("scenes:");
        for (var i = 0; i < SceneManager.sceneCount; i++)
        {
            screen.Append(" " + SceneManager.GetSceneAt(i).name);
        }
        screen.AppendLine();
        // FindObjectsOfType skips inactive objects, so a text appears only while its object is
        // active in the hierarchy.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMeshPro>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            screen.AppendLine("  " + text.name + ": " + text.text);
        }
        // Replacing the list here is what renumbers the clickables for the next click command.
        _clickables = UnityEngine.Object.FindObjectsOfType<tk2dUIItem>().ToList();
        for (var i = 0; i < _clickables.Count; i++)
        {
            // The number is right-aligned in three characters, so item 7 prints as "  7. Name"
            // followed by its label.
            screen.AppendLine(string.Format("{0,3}. {1}{2}", i + 1, _clickables[i].name, Shown(_clickables[i].transform)));
        }
        return screen.ToString();
    }

    /// <summary>
    /// Builds the label for a clickable: its own non-empty text, else its sprite's name, else the
    /// first non-empty label among its active children, searched depth-first; the label is empty
    /// when none is found.
    /// </summary>
    private static string Shown(Transform transform)
    {
        var text = transform.GetComponent<TextMeshPro>();
        var sprite = transform.GetComponent<tk2dBaseSprite>();
        if (text != null && !string.IsNullOrEmpty(text.text)) return " [" + text.text + "]";
        if (sprite != null) return " [" + sprite.spriteName + "]";
        // Casting the transform enumerates its direct children and Select(Shown) recurses into
        // them; FirstOrDefault stops at the first non-empty result or gives null, which ?? turns
        // into an empty string.
        return transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(Shown).FirstOrDefault(s => s != string.Empty) ?? string.Empty;
    }

    /// <summary>
    /// A null parent leaves the object at the root; because the parameter is a Component, callers
    /// can pass a transform or the component itself.
    /// </summary>
    private static GameObject Make(string name, Component parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    private static T Add<T>(string name, Component parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    private static tk2dSprite Sprite(string name, Component parent, string spriteName)
    {
        var sprite = Add<tk2dSprite>(name, parent);
        sprite.SetSprite(spriteName);
        return sprite;
    }

    /// <summary>
    /// Each button is its own root object named after its action, and that name is what the screen
    /// lists.
    /// </summary>
    private static void Button(string name, Action onClick)
    {
        Add<tk2dUIItem>(name).OnClick += onClick;
    }

    private static T Item<T>(string name, float width, float height) where T : ItemController
    {
        var item = Player.NewPrefab(name).AddComponent<T>();
        item.Layout.bMax = new Vector3(width, height);
        return item;
    }

    /// <summary>
    /// A match or a place: a UISprite over a placeholder sprite.
    /// </summary>
    private static GameObject Stick(string name, string spriteName)
    {
        var stick = Player.NewPrefab(name);
        stick.AddComponent<UISprite>();
        Sprite("Sprite", stick.transform, spriteName);
        return stick;
    }

    private static void BuildPrefabs()
    {
        Player.RegisterPrefab("GAv4", Player.NewPrefab("GAv4").AddComponent<GoogleAnalyticsV4>().gameObject);

        _levelItem = Item<LevelItem>("LevelItem", 120, 120);
        // Locked comes before Open among the children, so while Locked is active the screen labels
        // the item with its sprite name; the number under Open shows only when Locked is inactive
        // and Open is active.
        _levelItem.UIItem = _levelItem.gameObject.AddComponent<tk2dUIItem>();
        _levelItem.Locked = Sprite("Locked", _levelItem, "level_locked").gameObject;
        _levelItem.Open = Make("Open", _levelItem);
        _levelItem.TextMesh = Add<TextMeshPro>("Number", _levelItem.Open.transform);

        _dotItem = Item<DotItem>("DotItem", 30, 30);
        _dotItem.DotSelected = Sprite("DotSelected", _dotItem, "dot_selected").gameObject;

        _topButton = Item<BoardTopButtonItem>("TopButton", 100, 100);
        _topButton.UIItem = _topButton.gameObject.AddComponent<tk2dUIItem>();
        _topButton.Sprite = Sprite("Sprite", _topButton, null);

        _stackItem = Item<MatchStackItem>("MatchStackItem", 20, 100);
        Sprite("Sprite", _stackItem, "match");

        _pauseButton = Item<PauseButtonItem>("PauseButton", 300, 120);
        _pauseButton.UIItem = _pauseButton.gameObject.AddComponent<tk2dUIItem>();
        _pauseButton.L2Text = Add<Localize>("Text", _pauseButton);
        // Localize.SetTerm writes the translation into the TextMeshPro on its own object, so the
        // text component has to sit on the same Text object.
        _pauseButton.L2Text.gameObject.AddComponent<TextMeshPro>();
        _pauseButton.Sprite = Sprite("Sprite", _pauseButton, null);

        _match = Stick("MatchHorizontal_122", "match");
        _place = Stick("PlaceSquareHorizontal_122", "place");
    }

    private static void BuildTitle()
    {
        var view = Add<TitleView>("TitleView");
        Add<TitleEscHandler>("EscHandler");
        // The handlers are bound to the view created in this build, so each new load of the scene
        // gets buttons tied to its own view.
        Button("Play", view.Play);
    }

    private static void BuildSelectMode()
    {
        var view = Add<SelectModeView>("SelectModeView");
        Add<SelectModeEscHandler>("EscHandler");
        Button("Shapes", view.PlayShapes);
        Button("Numbers", view.PlayNumbers);
    }

    private static void BuildLevels()
    {
        var view = Add<LevelsView>("LevelsView");
        view.Items = Add<LevelItems>("Items", view);
        view.Items.Item = _levelItem;
        view.Items.Columns = 4;
        view.Dots = Add<DotItems>("Dots", view);
        view.Dots.Item = _dotItem;
        view.Dots.Alignment = ItemsAlignment.Center;
        Add<LevelsEscHandler>("EscHandler");
        Button("Back", view.Back);
        Button("Prev", view.Prev);
        Button("Next", view.Next);
    }

    private static void BuildBoard()
    {
        // Builds the chain UI Root (2D)/Camera/Anchor/Panel/GameBoard, which GameObject.Find can
        // match as a path.
        var camera = Add<Camera>("Camera", Make("UI Root (2D)").transform);
        var gameBoard = Make("GameBoard", Make("Panel", Make("Anchor", camera).transform).transform);
        // These bare objects are named by GeometryUtils' constants; they carry no components, so
        // only their names and transforms can matter.
        Make(GeometryUtils.PortraitOrigin);
        Make(GeometryUtils.Landscape);
        Add<GeometryUtils>("GeometryUtils");
        Add<BoardEscHandler>("EscHandler");

        var view = Add<BoardView>("BoardView");
        view.GameBoard = gameBoard;
        view.ButtonItems = Add<BoardTopButtonItems>("ButtonItems", view);
        view.ButtonItems.Item = _topButton;
        view.MatchStackItems = Add<MatchStackItems>("MatchStackItems", view);
        view.MatchStackItems.Item = _stackItem;
        view.MovesCount = Add<TextMeshPro>("MovesCount", view);
        view.LevelText = Add<TextMeshPro>("LevelText", view);
        view.MessageText = Add<TextMeshPro>("MessageText", view);
        view.MessageText.gameObject.AddComponent<Localize>();
        // It starts inactive, so neither this text nor the BriefView and WinView below are listed
        // until something activates them.
        view.MessageText.gameObject.SetActive(false);
        view.MatchPrefab = _match;
        view.MatchPlaceSquarePrefab = _place;
        // The tap command clicks this item after setting the mouse position.
        view.BoardUIItem = Add<tk2dUIItem>("Board", view);

        view.BriefView = Add<BriefView>("BriefView", view);
        view.BriefView.TextMesh = Add<TextMeshPro>("Brief", view.BriefView);
        view.BriefView.UIItem = view.BriefView.gameObject.AddComponent<tk2dUIItem>();
        view.BriefView.gameObject.SetActive(false);

        view.WinView = Add<WinView>("WinView", view);
        view.WinView.UIItem = view.WinView.gameObject.AddComponent<tk2dUIItem>();
        // The win view's text sits on its own object, so once the view is active the screen labels
        // its clickable [Solved!].
        view.WinView.gameObject.AddComponent<TextMeshPro>().text = "Solved!";
        view.WinView.gameObject.SetActive(false);
    }

    private static void BuildPause()
    {
        var view = Add<PauseView>("PauseView");
        view.ButtonItems = Add<PauseButtonItems>("ButtonItems", view);
        view.ButtonItems.Item = _pauseButton;
        view.ButtonItems.Layout = ItemsLayout.Vertical;
        view.Camera = Add<tk2dCamera>("PauseCamera", view);
        view.Camera.gameObject.SetActive(false);
        // SolutionDrawer and SolutionText are separate root objects, linked only through the
        // TextMesh field.
        Add<SolutionDrawer>("SolutionDrawer").TextMesh = Add<TextMeshPro>("SolutionText");
    }
}
