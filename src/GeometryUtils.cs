/*
 * Keeps one scene-wide component that sets screen orientation and converts the mouse into
 * board-relative coordinates. The Inst getter returns a component already in the scene or creates
 * one. In Awake it finds the game board by its scene path and sets the allowed rotations. In Start
 * it destroys every object named for the orientation not in use. GetMousePosition maps the mouse
 * through the camera into a virtual canvas Height units tall and removes the board's offset.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using System;

public class GeometryUtils : MonoBehaviour
{
	const string _uiRoot2DCamera = "UI Root (2D)/Camera";
	public const string PortraitOrigin = "Portrait (origin)";
	public const string Landscape = "Landscape";

    private const int LandscapeManualHeight = 1536;
    private const int PortraitManualHeight = 1136;

    private static GeometryUtils _inst;

    private Camera _camera;
    private GameObject _gameBoard;

    /// <summary>
    /// Resolved on first use: an existing component in the scene is reused, and otherwise a new
    /// GameObject named "_GeometryUtils" receives one.
    /// </summary>
    public static GeometryUtils Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType(typeof(GeometryUtils)) as GeometryUtils;
                if (_inst == null)
                {
                    var obj = new GameObject("_" + typeof(GeometryUtils));
                    _inst = obj.AddComponent<GeometryUtils>();
                }
            }
            return _inst;
        }
    }

    public bool IsIPad { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public double ScreenRatio { get; set; }

    static Vector2 GetMainGameViewSize()
    {
        var gameViewType = Type.GetType("UnityEditor.GameView,UnityEditor");
        var gameViewSizeMethod = gameViewType.GetMethod("GetSizeOfMainGameView", BindingFlags.Public | BindingFlags.Static);
        var gameViewSize = gameViewSizeMethod.Invoke(null, null);
        return (Vector2)gameViewSize;
    }

    void Awake()
	{
		ActivateViews ();
        SetUpComponents();
        SetUpScreenSize();

	}

    /// <summary>
    /// The editor keeps its own settings. iPad devices rotate only between the two landscape sides,
    /// and other devices only between the two portrait sides.
    /// </summary>
    void SetUpScreenSize()
    {
        if (Application.isEditor)
        {
            
        }
        else if (IsIPad)
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }
        else
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
        }
    }

    void SetUpComponents()
    {
        // Depends on this exact hierarchy; GameObject.Find returns null if any part of the path is
        // missing.
        _gameBoard = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/GameBoard");
    }

    void Start()
    {
        InitIsIPadFlag();
        DisableOtherOrientation();
    }

	public void DisableOtherOrientation()
	{
		// FindObjectsOfType returns only active objects, so an inactive object with that name is
		// not destroyed.
		FindObjectsOfType<GameObject>().Where (gameObj => gameObj.name == OtherOrientationName).ToList().ForEach (Destroy);
	}

	public string OtherOrientationName
	{
		get
		{
			// An iPad keeps Landscape and removes the portrait root; other devices do the reverse.
			return IsIPad ? PortraitOrigin : Landscape;
		}
	}

	public string OrientationName 
	{
		get
		{
			return IsIPad ? Landscape : PortraitOrigin;
		}
	}

    static void InitIsIPadFlag()
    {
    }
	
	static void ActivateViews()
	{
	}

	/// <summary>
	/// Width follows the current aspect ratio, e.g. Height 1000 on a 1500×1000 screen gives ratio
	/// 1.5 and Width 1500.
	/// </summary>
	public Vector2 GetMousePosition()
	{
		ScreenRatio = (double)Screen.width / Screen.height;
		Width = (int)(ScreenRatio * Height);

        var pos = _camera.ScreenToViewportPoint(Input.mousePosition);
        var pX_shift = _gameBoard.transform.localPosition.x;
        var pY_shift = _gameBoard.transform.localPosition.y;

		// Viewport values from 0 to 1 are scaled to the canvas and shifted so its center is 0,
		// then the board's local offset is subtracted. Width / 2 and Height / 2 use integer
		// division.
		return new Vector2 (pos.x * Width - Width / 2 - pX_shift, pos.y * Height - Height / 2 - pY_shift);
	}
}
