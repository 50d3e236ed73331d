// Replacement for prime31's TrashMan pool: recycle bins of inactive instances, one bin a prefab, parked under a kept TrashMan object.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrashManRecycleBin
{
    public GameObject prefab;

    public int instancesToPreallocate;

    internal readonly Stack<GameObject> inactive = new Stack<GameObject>();
}

public class TrashMan : MonoBehaviour
{
    private static TrashMan _instance;
    private static readonly Dictionary<GameObject, TrashManRecycleBin> Bins = new Dictionary<GameObject, TrashManRecycleBin>();
    private static readonly Dictionary<GameObject, TrashManRecycleBin> Owners = new Dictionary<GameObject, TrashManRecycleBin>();

    /// <summary>
    /// Created on first use and kept across scene loads.
    /// </summary>
    public static TrashMan instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("TrashMan").AddComponent<TrashMan>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public static void manageRecycleBin(TrashManRecycleBin bin)
    {
        Bins[bin.prefab] = bin;
        for (var i = 0; i < bin.instancesToPreallocate; i++)
        {
            despawn(Create(bin));
        }
    }

    public static void removeRecycleBin(TrashManRecycleBin bin, bool shouldDestroyAllManagedObjects)
    {
        Bins.Remove(bin.prefab);
        if (shouldDestroyAllManagedObjects)
        {
            bin.inactive.ToList().ForEach(Destroy);
        }
        bin.inactive.Clear();
    }

    /// <summary>
    /// Reuses an inactive instance from the prefab's bin, or instantiates one, and activates it.
    /// </summary>
    public static GameObject spawn(GameObject prefab)
    {
        TrashManRecycleBin bin;
        if (!Bins.TryGetValue(prefab, out bin))
        {
            bin = Bins[prefab] = new TrashManRecycleBin { prefab = prefab };
        }
        GameObject go = null;
        while (go == null && bin.inactive.Count > 0)
        {
            go = bin.inactive.Pop();
        }
        if (go == null)
        {
            go = Create(bin);
        }
        go.SetActive(true);
        return go;
    }

    private static GameObject Create(TrashManRecycleBin bin)
    {
        var go = Instantiate(bin.prefab);
        Owners[go] = bin;
        return go;
    }

    /// <summary>
    /// Deactivates a pooled instance and parks it under TrashMan; one from no bin is destroyed.
    /// </summary>
    public static void despawn(GameObject go)
    {
        TrashManRecycleBin bin;
        if (!Owners.TryGetValue(go, out bin))
        {
            Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.parent = instance.transform;
        bin.inactive.Push(go);
    }
}
