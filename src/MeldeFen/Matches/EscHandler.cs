/*
 * Base for per-scene Escape handling; StateHolder calls OnEsc on the handler it finds.
 */
using UnityEngine;

namespace MeldeFen.Matches {
    public abstract class EscHandler : MonoBehaviour {
        public abstract void OnEsc();
    }
}
