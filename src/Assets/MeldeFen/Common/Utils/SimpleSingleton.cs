/*
 * Creates one shared T through its parameterless constructor the first time Instance is read, then
 * returns that same object.
 */
using UnityEngine;

namespace Assets.MeldeFen.Common.Utils
{
    public class SimpleSingleton<T> where T:new() {

        protected static T instance;
        public static T Instance {
            get {
                if (instance == null) {
                    instance = new T();
                }

                return instance;
            }
        }
    }
}
