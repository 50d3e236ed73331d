/*
 * Saved progress: the highest puzzle index reached in each mode plus the no-ads flag, written to
 * JSON by StateHolder.
 */
using System;

namespace MeldeFen.Matches {
    [Serializable]
    public class SaveJson {
        public int ShapesLevel;
        public int NumbersLevel;
        public bool IsNoAds;

        public override string ToString() {
            return string.Format("shapes: {0} numbers: {1} noads: {2}", ShapesLevel, NumbersLevel, IsNoAds);
        }
    }
}
