// Stand-in for the 2D Toolkit components the game uses: clickable items, layouts, scroll areas, sprites as blank placeholders, its camera.
using System;
using System.Linq;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;

    public event Action OnClick;

    /// <summary>
    /// A press and release, as the host feeds clicks; what a handler throws is logged.
    /// </summary>
    public void SimulateClick()
    {
        Player.Guard(() =>
        {
            OnDown?.Invoke();
            OnClick?.Invoke();
        });
    }
}

public class tk2dUILayout : MonoBehaviour
{
    public Vector3 bMin;

    public Vector3 bMax;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public Transform contentContainer;

    public float ContentLength;

    /// <summary>
    /// How far the content reaches below the container's top: the lowest child's offset.
    /// </summary>
    public float MeasureContentLength()
    {
        return contentContainer == null ? 0 : contentContainer.Cast<Transform>().Select(t => -t.localPosition.y).DefaultIfEmpty(0).Max();
    }
}

/// <summary>
/// Blank placeholder art: the sprite is only its name and a natural size.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName;

    public Vector3 size = new Vector3(100, 10, 0);

    public Vector3 scale = Vector3.one;

    public Color color = new Color(1, 1, 1);

    public void SetSprite(string name)
    {
        spriteName = name;
    }

    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, Vector3.Scale(size, scale));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dCamera : MonoBehaviour
{
}
