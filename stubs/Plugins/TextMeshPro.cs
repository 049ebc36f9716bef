// Stand-in for TextMesh Pro (Unity package): the TextMeshPro component with its text.
using UnityEngine;

namespace TMPro {
    public class TextMeshPro : MonoBehaviour {
        public string text = "";
    }
}
