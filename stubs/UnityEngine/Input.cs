// A plain stand-in for Unity's engine, not Unity: touches, the mouse that a touch simulates, the
// back key, and the event system that tells when a touch is on a UI control.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// The phase of a touch.
    /// </summary>
    public enum TouchPhase
    {
        /// <summary>The finger came down.</summary>
        Began,
        /// <summary>The finger moved.</summary>
        Moved,
        /// <summary>The finger went up.</summary>
        Ended
    }

    /// <summary>
    /// Keys.
    /// </summary>
    public enum KeyCode
    {
        /// <summary>Escape, the Android back key.</summary>
        Escape = 27
    }

    /// <summary>
    /// One finger on the screen.
    /// </summary>
    public struct Touch
    {
        /// <summary>
        /// The finger's id.
        /// </summary>
        public int fingerId;

        /// <summary>
        /// Where the finger is, in pixels.
        /// </summary>
        public Vector2 position;

        /// <summary>
        /// How far it moved since the last frame.
        /// </summary>
        public Vector2 deltaPosition;

        /// <summary>
        /// What the finger did this frame.
        /// </summary>
        public TouchPhase phase;
    }

    /// <summary>
    /// This frame's input, set by the host for one frame.
    /// </summary>
    public static class Input
    {
        private static Touch? touch;
        private static bool back;
        internal static bool onUI;

        /// <summary>
        /// Whether more than one finger is read.
        /// </summary>
        public static bool multiTouchEnabled = true;

        /// <summary>
        /// Where the simulated mouse last was: the last touch's position.
        /// </summary>
        public static Vector3 mousePosition;

        /// <summary>
        /// The number of fingers down this frame.
        /// </summary>
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        /// <summary>
        /// The touch at index.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return touch.Value;
        }

        /// <summary>
        /// True on the frame a touch begins, as the mouse that a touch simulates.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && touch.HasValue && touch.Value.phase == TouchPhase.Began;
        }

        /// <summary>
        /// True on the frame the key is pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return back;
        }

        /// <summary>
        /// Puts finger 0 on the screen for the next frame, on a UI control or not.
        /// </summary>
        public static void SetTouch(TouchPhase phase, Vector2 position, Vector2 delta, bool onControl)
        {
            touch = new Touch { phase = phase, position = position, deltaPosition = delta };
            mousePosition = new Vector3(position.x, position.y, 0);
            onUI = onControl;
        }

        /// <summary>
        /// Presses the back key for the next frame.
        /// </summary>
        public static void PressBack()
        {
            back = true;
        }

        internal static void Clear()
        {
            touch = null;
            back = false;
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Knows whether a touch is on a UI control.
    /// </summary>
    public class EventSystem
    {
        /// <summary>
        /// The scene's event system.
        /// </summary>
        public static EventSystem current = new EventSystem();

        /// <summary>
        /// True while that touch is on a UI control.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Input.touchCount > 0 && Input.GetTouch(0).fingerId == pointerId && Input.onUI;
        }
    }
}
