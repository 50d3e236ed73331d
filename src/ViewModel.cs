/*
 * Static UI state whose setters push values straight into BoardView's components, so
 * BoardView.Instance must exist before any setter runs.
 */
using System.Linq;
using MeldeFen.Matches;
using MeldeFen.TK2DEasyBinding.MonoView;
using I2.Loc;
using UnityEngine;

public class ViewModel
{
	public static ViewModel instance { get; set; }

	public class UI
	{
		private static string _levelText;
		private static int _matchesStackCount;
		private static string _movesText;

		public static string Message { get; set; }

		public static string MovesText
		{
			get { return _movesText; }
			set
			{
				_movesText = value;
				BoardView.Instance.MovesCount.text = _movesText;
			}
		}

		public static int MatchesStackCount
		{
			get { return _matchesStackCount; }
			set
			{
				_matchesStackCount = value;
				UpdateMatchStackView();
			}
		}

		/// <summary>
		/// Grows or shrinks the match stack to exactly _matchesStackCount items, removing from the
		/// end; for example, 5 items set to 2 removes 3, and set to 7 adds 2.
		/// </summary>
		private static void UpdateMatchStackView()
		{
			var items = BoardView.Instance.MatchStackItems;
			if (items.Items.Count > _matchesStackCount)
			{
				int count = items.Items.Count - _matchesStackCount;

				for (int i = 0; i < count; i++)
				{
					items.Remove(items.Items.Last());
				}
			}
			else
			{
				int count = _matchesStackCount - items.Items.Count;

				for (int i = 0; i < count; i++)
				{
					items.AddOne();
				}
			}
		}

		public static bool IsIPad
		{
			get { return false; }
		}

		public static string LevelText
		{
			get { return _levelText; }
			set
			{
				_levelText = value;
				// The label does not show the assigned value; it shows the translated level word
				// with CurrentPuzzle + 1, so puzzle 0 reads as level 1.
				BoardView.Instance.LevelText.text = LocalizationManager.GetTranslation("level") + ": " + (AbstractLazySingleton<StateHolder>.Instance.CurrentPuzzle + 1);
				MonoBehaviour.print("Level text: " + _levelText);
			}
		}

		public class SolutionView
		{
			public static string Text { get; set; }
		}

		public class BriefOverlayView
		{
			private static string _text;
			public static string Text
			{
				get { return _text; }
				set
				{
					_text = value;
					// Every assignment reopens the brief view with the new text.
					BoardView.Instance.BriefView.Open(_text);
					MonoBehaviour.print("Brief: " + _text);
				}
			}
			
			public static void OpenIt()
			{
			}
		}
	}
}
