/*
 * Pooled container of page dots that LevelsView clears and refills.
 */
using Items.Common;

namespace MeldeFen.Matches.View {
    public class DotItems : Prime31PoolItemsController<DotItem> {
    }
}
