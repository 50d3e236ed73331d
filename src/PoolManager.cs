/*
 * Places board sprites through the shared pool held by StateHolder. SpawnAndSet maps a prefab name
 * to a pooled prefab, parents the object to the board, positions it and can set its sprite width.
 * Despawn hands an object back to the same pool by its transform.
 */
using UnityEngine;
using MeldeFen.Matches;
using MeldeFen.TK2DEasyBinding;

public class PoolManager
{
    public static PoolManager _instance;

    public PoolManager()
    {

    }

    public static PoolManager Instance
    {
        get { return _instance; }
    }

	public void Despawn(GameObject go)
	{
		var pool = StateHolder.Instance.Pool;
		pool.Despawn(go.transform);
	}
	
    public GameObject SpawnAndSet(string prefabName, Transform gameBoardTransform, Vector3 localPosition, float width = -1)
    {
        var pool = StateHolder.Instance.Pool;

        GameObject spawnedGameObject;

        // Two names share the match prefab and one name uses the place-square prefab. Any other
        // name gets a new empty GameObject with that name instead of a pooled one.
        if (prefabName == "MatchHorizontal_122" || prefabName == "PlaceSquareHS")
        {
            spawnedGameObject = pool.Spawn(BoardView.Instance.MatchPrefab.transform).gameObject;
        }
        else if (prefabName.Equals("PlaceSquareHorizontal_122"))
        {
            spawnedGameObject = pool.Spawn(BoardView.Instance.MatchPlaceSquarePrefab.transform).gameObject;
        }
        else
        {
            spawnedGameObject = new GameObject(prefabName);
        }

        // Assigning parent keeps the world position, so localPosition is set afterwards to place
        // the object relative to the board.
        spawnedGameObject.transform.parent = gameBoardTransform;
        spawnedGameObject.transform.localPosition = localPosition;
        var uiSprite = spawnedGameObject.GetComponent<UISprite>();
        // The default width of -1 leaves the sprite as spawned. A positive width needs a UISprite
        // on the object, which a new empty GameObject does not carry.
        if (width > 0)
        {
            uiSprite.width = width;
        }

        return spawnedGameObject;
    }
}
