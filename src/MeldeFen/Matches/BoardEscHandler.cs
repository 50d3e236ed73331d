/*
 * On Escape, opens the Pause scene additively when only one scene is loaded; otherwise loads the
 * SelectMode scene.
 */
using MeldeFen.Matches.View;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MeldeFen.Matches {
    public class BoardEscHandler : EscHandler {
        public override void OnEsc() {
            if (SceneManager.sceneCount == 1) {
                BoardTopButtonItem.OpenPauseView();
                return;
            }
            SceneManager.LoadScene("SelectMode");
        }
    }
}
