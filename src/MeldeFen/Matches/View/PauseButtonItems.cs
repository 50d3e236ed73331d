/*
 * Grid of PauseButtonItem views, using the default non-pooled instantiation.
 */
namespace MeldeFen.Matches.View
{
	public class PauseButtonItems : Items.Common.ItemsController<PauseButtonItem>
	{

	}
}
