/*
 * Builds the pause menu's three buttons on Start and hides some of them when the solution is
 * shown.
 */
using UnityEngine;
using MeldeFen.TK2DEasyBinding.MonoView;
using UnityEngine.SceneManagement;

namespace MeldeFen.Matches.View
{
	public class PauseView : AbstractLazySingleton<PauseView>
	{
		public tk2dCamera Camera;

		public PauseButtonItems ButtonItems;

		private void Start()
		{
			ButtonItems.AddOne().Init("levels");
			ButtonItems.AddOne().Init("solution");
			ButtonItems.AddOne().Init("back");

			// Only one loaded scene means Pause is open on its own, so it enables its own camera.
			if (SceneManager.sceneCount == 1)
			{
				Camera.gameObject.SetActive(true);
			}
		}

		public void Back()
		{
			SceneManager.LoadScene("SelectMode");
		}

		public void ShowSolution()
		{
			// Indices 0 and 1 are the levels and solution buttons added in Start, which leaves
			// back visible.
			for (int i = 0; i < 2; i++)
			{
				ButtonItems.Items[i].gameObject.SetActive(false);
			}

			SolutionDrawer.Instance.ShowSolution();
		}

		public void OnEsc()
		{
			print("hello esc");
		}
	}
}
