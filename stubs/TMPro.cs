// A plain stand-in of TextMeshPro for running these scripts outside the engine: a text that is shown.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }
}
