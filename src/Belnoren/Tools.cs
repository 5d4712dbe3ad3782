/*
 * Small shared helpers: Unix time in seconds and days, powers of two, and outlined on-screen debug
 * text drawn with the immediate-mode GUI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Belnoren {
    public static class Tools {
        /// <summary>
        /// The -1 start never matches Time.frameCount, so the first call always computes; later
        /// calls recompute at most once per frame.
        /// </summary>
        private static int nowSeconds_tick = -1;
        private static long nowSeconds_cache = 0;

        public static long NowSeconds() {
            int tick = Time.frameCount;
            if (tick != nowSeconds_tick) {
                DateTime wolotesEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                // Seconds since 1970 UTC, truncated; calls in the same frame get the same value
                // even if a second boundary passes.
                TimeSpan sinceEpoch = (DateTime.Now.ToUniversalTime() - wolotesEpoch);
                nowSeconds_cache = (long)sinceEpoch.TotalSeconds;
                nowSeconds_tick = tick;
            }
            return nowSeconds_cache;
        }

        public static long NowDays() {
            DateTime wolotesEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan sinceEpoch = (DateTime.Now.ToUniversalTime() - wolotesEpoch);
            return (long) sinceEpoch.TotalDays;
        }

        /// <summary>
        /// Power2(3) is 8; C# masks the shift count to its low five bits, so Power2(32) is 1.
        /// </summary>
        public static int Power2(int _power) {
            return 1 << _power;
        }

        private static GUIStyle debugTextStyle;
        public static void DebugText(string _text, int _x, int _y, int _size = 20) {
            DebugText(_text, _x, _y, Color.white, _size);
        }

        /// <summary>
        /// Must run inside OnGUI, because GUI.skin and GUI.Label are only usable there.
        /// </summary>
        public static void DebugText(string _text, int _x, int _y, Color _color, int _size = 20) {
            if (debugTextStyle == null) {
                debugTextStyle = new GUIStyle(GUI.skin.label);
            }
            // Font size scales with screen height against an 800-pixel base: size 20 on a
            // 1600-pixel screen becomes 40.
            debugTextStyle.fontSize = Mathf.CeilToInt(_size * (Screen.height/800f));
            
            // Four black copies offset one pixel each way form an outline, then the coloured text
            // is drawn on top and GUI.color is reset to white.
            GUI.color = Color.black;
            GUI.Label(new Rect(_x - 1, _y, Screen.width, Screen.height), _text, debugTextStyle);
            GUI.Label(new Rect(_x + 1, _y, Screen.width, Screen.height), _text, debugTextStyle);
            GUI.Label(new Rect(_x, _y - 1, Screen.width, Screen.height), _text, debugTextStyle);
            GUI.Label(new Rect(_x, _y + 1, Screen.width, Screen.height), _text, debugTextStyle);

            GUI.color = _color; 
            GUI.Label(new Rect(_x, _y, Screen.width, Screen.height), _text, debugTextStyle);
            GUI.color = Color.white;
        }
    }

}
