// Stand-in for UnityEngine (Unity 5.x): Input (keys and mouse set by the host; no touches), KeyCode and Touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public sealed class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> next = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> autoRelease = new HashSet<KeyCode>();
        internal static Vector3 nextMousePosition = new Vector3(0f, 0f, 0f);
        static Vector3 mouse = new Vector3(0f, 0f, 0f);
        static Vector3 previousMouse = new Vector3(0f, 0f, 0f);
        static readonly Touch[] current = new Touch[0];

        // The host's input for the coming frame takes effect.
        internal static void BeginFrame()
        {
            previous = held;
            held = new HashSet<KeyCode>(next);
            foreach (KeyCode k in autoRelease)
            {
                next.Remove(k);
            }
            autoRelease.Clear();
            previousMouse = mouse;
            mouse = nextMousePosition;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !previous.Contains(key);
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        // Unity's default input settings: Horizontal and Vertical follow the arrow keys and A/D, W/S
        // (-1, 0 or 1, without the smoothing); Mouse X and Y, the mouse's move since the last frame
        // in pixels times the default sensitivity 0.1.
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Held(KeyCode.RightArrow, KeyCode.D) - Held(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Held(KeyCode.UpArrow, KeyCode.W) - Held(KeyCode.DownArrow, KeyCode.S);
                case "Mouse X":
                    return (mouse.x - previousMouse.x) * 0.1f;
                case "Mouse Y":
                    return (mouse.y - previousMouse.y) * 0.1f;
                // An axis name that is not set up gives 0 here, whereas Unity throws an
                // ArgumentException saying the input axis is not set up.
                default:
                    return 0f;
            }
        }

        static float Held(KeyCode key, KeyCode other)
        {
            return held.Contains(key) || held.Contains(other) ? 1f : 0f;
        }

        // A phone has a touch screen (the host sets no touches, though).
        public static bool touchSupported
        {
            get { return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android; }
        }

        public static int touchCount
        {
            get { return current.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])current.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        RightCommand = 309,
        RightApple = 309,
        LeftCommand = 310,
        LeftApple = 310,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329
    }
}
