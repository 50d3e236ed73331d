/*
 * Page indicator dot. Assigning Selected at once shows or hides the DotSelected child, which is
 * how LevelsView marks the current page.
 */
using Items.Common;
using UnityEngine;

namespace MeldeFen.Matches.View {
    public class DotItem : ItemController {
        public GameObject DotSelected;

        private bool _selected;

        public bool Selected {
            get { return _selected; }
            set {
                _selected = value;
                UpdateView();
            }
        }

        private void UpdateView() {
            DotSelected.SetActive(Selected);
        }
    }
}
