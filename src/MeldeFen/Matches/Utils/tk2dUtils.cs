/*
 * Changes only a sprite's alpha; Color is a struct, so it is copied, edited and assigned back.
 */
using UnityEngine;

namespace MeldeFen.Matches.Utils {
    public static class tk2dUtils {
        public static void SetAlpha(this tk2dBaseSprite sprite, float value) {
            var col = sprite.color;
            col.a = value;
            sprite.color = col;
        }
    }
}
