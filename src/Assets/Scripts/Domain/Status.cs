/*
 * Tracks player progress and the hint count. SpendHint and HasFree manage hints, and Commit saves
 * through BoardView.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Domain
{
public class Status {
	public int hints = 15; //default value
	public int version;
	public int currentShapesLevel { get; set; }
	public int currentNumbersLevel { get; set; }
	public bool isDontAskToRate { get; set; }
	public int totalLevelsCompleted { get; set; }
	public DateTime lastTimeGotFreeDate;

    public HashSet<string> openedSolutions = new HashSet<string>();

    /// <summary>
    /// True once more than 24 hours of UTC time have passed since lastTimeGotFreeDate. An unset
    /// date counts as long past, so it is true.
    /// </summary>
    public bool HasFree 
    {
		get {
			var hours = (DateTime.UtcNow - lastTimeGotFreeDate).TotalHours;
			return hours > 24;
		}
	}

    public void SpendHint(Action onSuccess, Action onFailure) {
		if (hints <= 0) {
			onFailure();
			return;
		}
		hints--;
		onSuccess();
	}
	    
	public void Commit() {
		BoardView.Instance.Save();
	}
}
}
