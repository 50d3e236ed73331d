/*
 * Shows a text panel that hides itself when clicked; the click handler is attached only while the
 * panel is active.
 */
using UnityEngine;

namespace MeldeFen.Matches.View
{
    public class BriefView : MonoBehaviour
    {
        public TMPro.TextMeshPro TextMesh;
        public tk2dUIItem UIItem;

        private void OnEnable()
        {
            // Pairing this with the removal in OnDisable keeps one Close subscription per enable,
            // so reopening never stacks handlers.
            UIItem.OnClick += Close;
        }

        private void OnDisable()
        {
            UIItem.OnClick -= Close;
        }

        public void Open(string text = null)
        {
            // Passing null keeps the previous text, so Open() reshows the last message.
            if(text != null)
            {
                TextMesh.text = text;
            }
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
