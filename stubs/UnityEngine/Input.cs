// Stand-in for UnityEngine.Input (Unity's legacy input API): holds the mouse, touches and keys
// that the host feeds. A press or release counts as "down"/"up" for the one frame that follows it;
// as in Unity, a press over a collider sends OnMouseDown to its object, OnMouseDrag while held,
// and OnMouseUp on release.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static readonly bool[] held = new bool[3];
        private static readonly bool[] down = new bool[3];
        private static readonly bool[] up = new bool[3];
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();
        private static GameObject mouseTarget;

        static Input()
        {
            FrameLoop.Resetting += () =>
            {
                for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = false;
                keysDown.Clear();
                touches.Clear();
                mousePosition = Vector3.zero;
                mouseTarget = null;
            };
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => held[button];

        public static bool GetMouseButtonDown(int button) => down[button];

        public static bool GetMouseButtonUp(int button) => up[button];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host: moves the mouse pointer to a screen point.</summary>
        public static void MoveMouse(Vector2 screenPosition) => mousePosition = screenPosition;

        /// <summary>Host: presses a mouse button at the pointer.</summary>
        public static void PressMouse(int button = 0)
        {
            held[button] = true;
            down[button] = true;
        }

        /// <summary>Host: releases a mouse button.</summary>
        public static void ReleaseMouse(int button = 0)
        {
            held[button] = false;
            up[button] = true;
        }

        /// <summary>Host: a key pressed this frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>Host: the fingers on the screen now.</summary>
        public static void SetTouches(params Touch[] current)
        {
            touches.Clear();
            touches.AddRange(current);
        }

        /// <summary>Sends the mouse messages of this frame, before Update.</summary>
        internal static void SendMouseMessages()
        {
            if (down[0])
            {
                Camera cam = Camera.main;
                mouseTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
                Send("OnMouseDown");
            }
            else if (held[0])
            {
                Send("OnMouseDrag");
            }
            if (up[0])
            {
                Send("OnMouseUp");
                mouseTarget = null;
            }
        }

        private static void Send(string message)
        {
            if (mouseTarget == null || !mouseTarget.activeInHierarchy) return;
            foreach (var mb in mouseTarget.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled) mb.SendMessageNow(message);
            }
        }

        /// <summary>Ends the frame: presses and releases stop counting as new.</summary>
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear();
        }
    }
}
