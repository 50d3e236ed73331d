/*
 * Select-mode screen that shows the ad banner unless the save marks ads as removed. Each play
 * button stores its board mode on StateHolder before loading the Levels scene.
 */
using Assets.MeldeFen.Common.Utils;
using Assets.Scripts.Ads;
using UnityEngine;
using UnityEngine.SceneManagement;
using MeldeFen.TK2DEasyBinding.MonoView;

namespace MeldeFen.Matches.View
{
	public class SelectModeView : MonoBehaviour
	{
		private void Start()
		{
			if (!AbstractLazySingleton<StateHolder>.Instance.Save.IsNoAds)
			{
				AdMob.Instance.ShowBanner();
			}
		}

		public void PlayShapes()
		{
			AbstractLazySingleton<StateHolder>.Instance.Mode = BoardView.ModeSelectorType.Shapes;
			SceneManager.LoadScene("Levels");
		}

		public void PlayNumbers()
		{
			AbstractLazySingleton<StateHolder>.Instance.Mode = BoardView.ModeSelectorType.Numbers;
			SceneManager.LoadScene("Levels");
		}
	}
}
