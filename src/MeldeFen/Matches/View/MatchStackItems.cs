/*
 * Lays out the match stack's MatchStackItem views using the base grid behaviour.
 */
namespace MeldeFen.Matches.View
{
	public class MatchStackItems : Items.Common.ItemsController<MatchStackItem>
	{
	}
}
