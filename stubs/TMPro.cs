// Stand-in for TextMesh Pro: a text component that holds its text and colour, drawing nothing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;

        public Color color = new Color(1, 1, 1);
    }
}
