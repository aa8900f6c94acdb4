// A plain stand-in of Unity's Input System for running these scripts outside the engine: the mouse that
// the start moves and clicks; the frame clears the click (see Engine).
namespace UnityEngine.InputSystem
{
    public class Mouse
    {
        public static Mouse current = new Mouse();
        public ButtonControl leftButton = new ButtonControl();
        public Vector2Control position = new Vector2Control();
    }

    public class ButtonControl
    {
        public bool wasPressedThisFrame;
    }

    public class Vector2Control
    {
        public Vector2 value;

        public Vector2 ReadValue() => value;
    }
}
