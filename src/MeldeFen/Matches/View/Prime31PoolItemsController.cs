/*
 * Item grid base whose items are spawned from and despawned to the StateHolder's shared pool.
 */
using MeldeFen.TK2DEasyBinding.MonoView;
using Items.Common;

namespace MeldeFen.Matches.View
{
	public abstract class Prime31PoolItemsController<T> : ItemsController<T> where T : ItemController
	{
		public override IPool GetPool()
		{
			return AbstractLazySingleton<StateHolder>.Instance.Pool;
		}
	}
}
