/*
 * Shows a win panel; clicking it while it is active hides the panel and has the shared BoardView
 * load the next board.
 */
using UnityEngine;
using TMPro;

namespace MeldeFen.Matches.View
{
    public class WinView : MonoBehaviour
    {
        public tk2dUIItem UIItem;

        private void OnEnable()
        {
            // The handler is attached only while the panel is active, so the Close call in Next
            // also detaches it.
            UIItem.OnClick += Next;
        }

        private void OnDisable()
        {
            UIItem.OnClick -= Next;
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Next()
        {
            Close();
            BoardView.Instance.LoadNext();
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
