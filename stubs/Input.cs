// Stand-in for Unity's Input and the Standard Assets' CrossPlatformInput (neither is the real one):
// the host presses and releases keys and buttons; down and up last the one frame after.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// Only these eight keys exist here, unlike Unity's KeyCode, which has a member for every key.
    /// </summary>
    public enum KeyCode { Space, E, G, Z, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();

        /// <summary>
        /// Unity has no Press or Release; here keys change only when the host calls them.
        /// </summary>
        public static void Press(KeyCode key) { _held.Add(key); _down.Add(key); }
        public static void Release(KeyCode key) { _held.Remove(key); _up.Add(key); }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
        public static bool GetKey(string name) => GetKey(Code(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Code(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Code(name));

        static KeyCode Code(string name) => name switch
        {
            "e" => KeyCode.E,
            "up" => KeyCode.UpArrow,
            "down" => KeyCode.DownArrow,
            "left" => KeyCode.LeftArrow,
            "right" => KeyCode.RightArrow,
            _ => throw new ArgumentException("Unknown key name " + name)
        };

        internal static void EndFrame() { _down.Clear(); _up.Clear(); }
        internal static void Reset() { _held.Clear(); EndFrame(); }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Virtual axes and buttons; an axis nobody set reads 0.</summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        static readonly HashSet<string> _down = new HashSet<string>(), _up = new HashSet<string>();

        public static float GetAxis(string name) => _axes.TryGetValue(name, out var value) ? value : 0;
        public static void SetAxis(string name, float value) => _axes[name] = value;
        public static bool HasAxis(string name) => _axes.ContainsKey(name);
        internal static void RemoveAxis(string name) => _axes.Remove(name);

        public static bool GetButtonDown(string name) => _down.Contains(name);
        public static bool GetButtonUp(string name) => _up.Contains(name);
        public static void SetButtonDown(string name) => _down.Add(name);
        public static void SetButtonUp(string name) => _up.Add(name);

        internal static void EndFrame() { _down.Clear(); _up.Clear(); }
        internal static void Reset() { _axes.Clear(); EndFrame(); }
    }

    /// <summary>An on-screen stick: it drives the "Horizontal" and "Vertical" axes.</summary>
    public class Joystick : MonoBehaviour
    {
        public Vector3 m_StartPos;

        void Start() => m_StartPos = transform.position;

        public void UpdateVirtualAxes(Vector3 value)
        {
            CrossPlatformInputManager.SetAxis("Horizontal", value.x);
            CrossPlatformInputManager.SetAxis("Vertical", value.y);
        }

        public void DeleteVirutalAxes()
        {
            CrossPlatformInputManager.RemoveAxis("Horizontal");
            CrossPlatformInputManager.RemoveAxis("Vertical");
        }
    }
}
