/*
 * A pause menu button whose behaviour is chosen by a key. Init sets the localized term, looks up
 * the matching PauseButton entry and shows its sprite, and clicks from UIItem run that entry's
 * action.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Items.Common;
using UnityEngine.SceneManagement;
using MeldeFen.TK2DEasyBinding.MonoView;

namespace MeldeFen.Matches.View
{
	public class PauseButtonItem : ItemController
	{
		public tk2dUIItem UIItem;

		public Localize L2Text;

		public tk2dSprite Sprite;

		private static readonly Dictionary<string, PauseButton> Buttons = new Dictionary<string, PauseButton>
		{
			{ "levels", new PauseButton
			{
				SpriteName = "button_levels",
				OnClickAction = () =>
				{
					SceneManager.LoadScene("Levels");
				}} },
			{ "solution", new PauseButton
			{
				SpriteName = "button_solution",
				OnClickAction = () =>
				{
					AbstractLazySingleton<PauseView>.Instance.ShowSolution();
				}} },
			{ "back", new PauseButton
			{
				SpriteName = "button_back",
				OnClickAction = () =>
				{
					SceneManager.UnloadSceneAsync("Pause");
				}} }
		};

		private PauseButton _currentButton;
		
		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable keeps a single handler attached across
		/// enable cycles.
		/// </summary>
		private void OnEnable()
		{
			UIItem.OnClick += OnClick;
		}

		private void OnClick()
		{
			// Init must run before a click, otherwise _currentButton is still null.
			_currentButton.OnClick();
		}

		private void OnDisable()
		{
			UIItem.OnClick -= OnClick;
		}

		public void Init(string key)
		{
			L2Text.SetTerm(key);
			// A key that is not in Buttons throws KeyNotFoundException.
			_currentButton = Buttons[key];
			Sprite.SetSprite(_currentButton.SpriteName);
		}
	}

	public class PauseButton
	{
		public string SpriteName;

		public Action OnClickAction;

		public void OnClick()
		{
			if (OnClickAction != null)
			{
				OnClickAction.Invoke();
			}
		}
	}
}
