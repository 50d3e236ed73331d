/*
 * Plays a pooled floating-text effect. The spawned TextMeshPro copy grows to 1.8 times its scale
 * while fading in over 0.1 s, rises 100 units over 1.5 s and fades out over 0.6 s. It is despawned
 * when the sequence is killed, which DOTween does on completion by default.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace MeldeFen.Matches.Utils {
    public class FxUtils {
        public static void ShowFloatingText(string text, Vector3 initPos, GameObject prefab, Vector3 initScale) {
            Transform tr = TrashMan.spawn(prefab).transform;
            TextMeshPro mesh = tr.GetComponent<TextMeshPro>();
            if (text != null) {
                mesh.text = text;
            }
            tr.position = initPos;
            float initY = initPos.y;
            tr.localScale = initScale;
            Sequence seq = DOTween.Sequence();
            seq.OnStart(() => {
                // Zeroes the local z, then moves the text 50 units along negative z.
                tr.localPosition = Vector3.Scale(tr.localPosition, new Vector3(1, 1, 0)) + Vector3.back * 50;
                mesh.gameObject.SetActive(true);
            });
            seq.Append(mesh.DOFade(0, 0));
            seq.Append(tr.DOScale(Vector3.Scale(initScale, new Vector3(1.8f, 1.8f, 1)), 0.1f));
            seq.Join(mesh.DOFade(1, 0.1f));
            seq.Append(tr.DOMoveY(initY + 100, 1.5f));
            seq.Append(mesh.DOFade(0, 0.6f));
            seq.OnKill(() => { TrashMan.despawn(tr.gameObject); });
        }
    }
}
