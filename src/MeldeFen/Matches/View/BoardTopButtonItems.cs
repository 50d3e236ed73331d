/*
 * Item container for the top-bar buttons that BoardView adds on Start.
 */
using Items.Common;

namespace MeldeFen.Matches.View {
    public class BoardTopButtonItems : ItemsController<BoardTopButtonItem> {
    }
}
