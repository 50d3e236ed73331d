/*
 * On Escape from the title screen, quits the application and prints a note.
 */
using UnityEngine;

namespace MeldeFen.Matches {
    public class TitleEscHandler : EscHandler {
        public override void OnEsc() {
            Application.Quit();
            print("quit");
        }
    }
}
