/*
 * Item controller with no members of its own beyond ItemController.
 */
using Items.Common;
using UnityEngine;

namespace MeldeFen.Matches.View {
    public class MatchStackItem : ItemController {
    }
}
