/*
 * A level button in the level list. A null or empty Text means locked: the lock is shown and
 * clicks are ignored. Otherwise the button shows the text, and a click stores PuzzleNumber as the
 * current puzzle and loads the Board scene.
 */
using Items.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MeldeFen.Matches.View {
    public class LevelItem : ItemController {
        public GameObject Locked;
        public GameObject Open;
        public TMPro.TextMeshPro TextMesh;
        public tk2dUIItem UIItem;

        private string _text;

        /// <summary>
        /// Zero-based puzzle index, while Text shows the one-based number; for example, index 0
        /// carries text 1.
        /// </summary>
        public int PuzzleNumber { get; set; }

        public string Text {
            get { return _text; }
            set {
                _text = value;
                UpdateView();
            }
        }

        #region MONOBEH

        private void OnEnable() {
            // Subscribed only while enabled, so disabled pooled items stop opening levels.
            UIItem.OnClick += OpenLevel;
        }

        private void OnDisable() {
            UIItem.OnClick -= OpenLevel;
        }

        #endregion

        private void OpenLevel() {
            if (string.IsNullOrEmpty(Text)) {
                return;
            }
            StateHolder.Instance.CurrentPuzzle = PuzzleNumber;
            SceneManager.LoadScene("Board");
        }

        private void UpdateView() {
            if (string.IsNullOrEmpty(Text)) {
                Open.SetActive(false);
                Locked.SetActive(true);
                return;
            }

            Locked.SetActive(false);
            Open.SetActive(true);
            TextMesh.text = Text;
        }
    }
}
