/*
 * Gives a MonoBehaviour type T one shared instance. Instance creates a GameObject named "[T]*lazy"
 * carrying T when none exists, and Awake registers the first instance to wake and calls Setup.
 */
using UnityEngine;

namespace MeldeFen.TK2DEasyBinding.MonoView
{
public abstract class AbstractLazySingleton<T> : MonoBehaviour where T: MonoBehaviour {
		
		private static T _instance;
		public static T Instance	{
			get	{
				if (_instance == null)
				{
					var newGameObject = new GameObject();
				    var tName = typeof(T).Name;
					newGameObject.name = string.Format("[{0}]*lazy", tName);
					_instance = newGameObject.AddComponent<T>();
				}
				
				var instanceAsThis = (_instance as AbstractLazySingleton<T>);
				// OnCreated runs on every read of Instance, not only the first one.
				instanceAsThis.OnCreated();
				return _instance;
			}
		}
		
		private void Awake()
		{
			if (_instance == null) 
			{
				_instance = this as T;
			}
			Setup();
		}

		protected virtual void Setup()
		{}
		
		protected virtual void OnCreated()
		{}
	}
}
