// Stand-in for TextMesh Pro (namespace TMPro): holds the text the game sets; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }
}
