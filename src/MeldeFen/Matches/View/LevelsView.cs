/*
 * Shows the current mode's levels one page of 20 at a time, with one dot per page. Every page
 * change clears and rebuilds both the buttons and the dots from the saved player level.
 */
using Items.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MeldeFen.Matches.View {
    public class LevelsView : MonoBehaviour {
        private const int ItemsOnPage = 20;

        public LevelItems Items;
        public DotItems Dots;

        private int _currentPage;
        private int _pages;
        private int _level;
        
        
        #region MONOBEH

        private void Start() {
            // Integer division drops any partial page; 160 shapes give 8 pages and 440 numbers
            // give 22.
            _pages = StateHolder.Instance.TotalPuzzlesNumber / ItemsOnPage;
            _level = StateHolder.Instance.PlayerLevel;
            // Opens on the page that holds PlayerLevel. For example, level 19 gives 19/20, which is
            // page 0.
            _currentPage = StateHolder.Instance.PlayerLevel/ItemsOnPage;
            UpdateView();
        }

        #endregion

        public void Back() {
            SceneManager.LoadScene("SelectMode");
        }

        public void Next() {
            // Clamped so Next on the last page and Prev on the first leave the page unchanged.
            _currentPage = Mathf.Clamp(_currentPage + 1, 0, _pages - 1);
            UpdateView();
        }

        public void Prev() {
            _currentPage = Mathf.Clamp(_currentPage - 1, 0, _pages - 1);
            UpdateView();
        }

        private void UpdateView() {
            Items.Clear(null);
            Dots.Clear(null);
            for (int i = 0; i < ItemsOnPage; i++) {
                LevelItem item = Items.AddOne(null);

                int puzzleNumber = i + _currentPage*ItemsOnPage;
                // Puzzles up to the saved level are open. For example, on page 1 with level 25,
                // indexes 20 to 25 show 21 to 26 and the rest stay locked.
                item.Text = puzzleNumber <= _level ? (puzzleNumber + 1).ToString() : null;
                item.PuzzleNumber = puzzleNumber;
            }

            for (int i = 0; i < _pages; i++) {
                DotItem item = Dots.AddOne(null);
                item.Selected = _currentPage == i;
            }
        }
    }
}
