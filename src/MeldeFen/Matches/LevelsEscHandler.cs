/*
 * On Escape from the level list, loads the SelectMode scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MeldeFen.Matches {
    public class LevelsEscHandler : EscHandler {
        public override void OnEsc() {
            SceneManager.LoadScene("SelectMode");
        }
    }
}
