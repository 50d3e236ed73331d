/*
 * On Escape from mode selection, loads the Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MeldeFen.Matches {
    public class SelectModeEscHandler : EscHandler {
        public override void OnEsc() {
            SceneManager.LoadScene("Title");
        }
    }
}
