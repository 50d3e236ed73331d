/*
 * Adapts the TrashMan pooling library to IPool. Spawned copies are reparented under the TrashMan
 * object, and despawned copies go back to it.
 */
using Items.Common;
using UnityEngine;
using System.Collections.Generic;



namespace MeldeFen.Matches {
    public class Prime31Pool : IPool {
        readonly Dictionary<string, int> _spawned = new Dictionary<string, int>();

        public Transform Spawn(Transform prefab) {
            Transform t = TrashMan.spawn(prefab.gameObject).transform;
            t.parent = TrashMan.instance.transform;
            return t;
        }

        public void Despawn(Transform transform) {
            TrashMan.despawn(transform.gameObject);
        }

        public void AddRecycleBin(Transform prefab, List<TrashManRecycleBin> recycleBins, int preload) {
            // A preload of zero or less falls back to 5 preallocated instances. The bin is also
            // added to the caller's list, which ClearRecycleBins later walks.
            TrashManRecycleBin newBin = new TrashManRecycleBin() {prefab = prefab.gameObject, instancesToPreallocate = preload <= 0 ? 5 : preload};
            TrashMan.manageRecycleBin(newBin);
            recycleBins.Add(newBin);
        }

        public void ClearRecycleBins(List<TrashManRecycleBin> recycleBins) {
            // Returns early when no TrashMan instance exists, since Unity treats a destroyed
            // object as false.
            if (!TrashMan.instance)
                return;
            foreach (TrashManRecycleBin bin in recycleBins) {
                TrashMan.removeRecycleBin(bin, true);
            }
        }
    }
}
