/*
 * A top-bar board button whose click action depends on its sprite name. Info opens the brief view,
 * restart reloads the current puzzle and pause opens the Pause scene over the board; any other
 * name does nothing.
 */
using Items.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MeldeFen.Matches.View {
    public class BoardTopButtonItem : ItemController {
        public tk2dBaseSprite Sprite;
        public tk2dUIItem UIItem;

        private string _spriteName;

        public string SpriteName {
            get { return _spriteName; }
            set {
                _spriteName = value;
                // The same string names the displayed sprite and selects the action, so it must
                // match both.
                Sprite.SetSprite(_spriteName);
            }
        }

        #region MONOBEH

        private void OnEnable() {
            // Subscribing here and unsubscribing in OnDisable keeps re-enabled items from handling
            // a click twice.
            UIItem.OnClick += OnClick;
        }

        private void OnDisable() {
            UIItem.OnClick -= OnClick;
        }

        #endregion

        private void OnClick() {
            switch (SpriteName) {
                case "button_i":
                    BoardView.Instance.BriefView.Open(null);
                    break;
                case "button_r":
                    BoardView.Instance.LoadPuzzle();
                    break;
                case "button_ii":
                    OpenPauseView();
                    break;
            }
        }

        public static void OpenPauseView() {
            SceneManager.LoadScene("Pause", LoadSceneMode.Additive);
        }
    }
}
