// A plain stand-in of Unity's UI for running these scripts outside the engine: a button whose click the
// start invokes.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.UIElements
{
    // Only named by a using in src/; nothing in it is called.
    internal class Unused
    {
    }
}
