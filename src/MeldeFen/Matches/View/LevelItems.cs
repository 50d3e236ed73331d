/*
 * Pooled container of level buttons that LevelsView clears and refills for each page.
 */
using Items.Common;

namespace MeldeFen.Matches.View {
    public class LevelItems : Prime31PoolItemsController<LevelItem> {
    }
}
