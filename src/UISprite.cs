/*
 * Sizes and fades the first tk2d sprite under this object. The width setter scales it uniformly
 * and shifts it right by half the width.
 */
using MeldeFen.Matches.Utils;
using UnityEngine;

public class UISprite : MonoBehaviour {
    public float _alpha;

    private float _width;
    
    public float width {
        set {
            _width = value;
            var itemSprite = GetComponentInChildren<tk2dBaseSprite>();
            // Scale is reset before measuring so the bounds give the unscaled size; for example, a
            // 50-unit sprite and width 200 give scale 4 and x 100.
            itemSprite.scale = Vector3.one;
            float scale = _width / itemSprite.GetBounds().size.x;
            itemSprite.scale = new Vector3(scale, scale);
            Vector3 localPosition = itemSprite.transform.localPosition;
            localPosition.x = _width / 2;
            itemSprite.transform.localPosition = localPosition;
            print("new scale: " + scale);
        }
    }

    public float Alpha {
        get { return _alpha; }
        set {
            _alpha = value;
            var itemSprite = GetComponentInChildren<tk2dBaseSprite>();
            itemSprite.SetAlpha(_alpha);
        }
    }
}
