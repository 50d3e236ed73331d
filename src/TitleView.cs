/*
 * Title screen that hides the ad banner on Start, while Play loads the SelectMode scene.
 */
using Assets.MeldeFen.Common.Utils;
using Assets.Scripts.Ads;
using MeldeFen.Matches;
using MeldeFen.TK2DEasyBinding.MonoView;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleView : MonoBehaviour
{
	private void Start()
	{
		var state = AbstractLazySingleton<StateHolder>.Instance;
		AdMob.Instance.HideBanner();
	}

	public void Play()
	{
		SceneManager.LoadScene("SelectMode");
	}

	private void Update()
	{
	}
}
