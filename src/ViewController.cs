/*
 * Static shortcut that opens the board's win overlay view.
 */
using MeldeFen.Matches;
using MeldeFen.Matches.View;

public class ViewController
{
	public static void OpenWinOverlay()
	{
		BoardView.Instance.WinView.Open();
	}
}
