// Stand-in for the CnControls on-screen input package; not that package. A SimpleButton presses the
// virtual button of its name while the pointer is down on it; CnInputManager reads those buttons.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();

        public static bool GetButton(string buttonName) => pressed.TryGetValue(buttonName, out var n) && n > 0;
    }

    public class SimpleButton : MonoBehaviour
    {
        public string ButtonName = "Jump";
        bool isDown;

        public void OnPointerDown()
        {
            if (!enabled || isDown) return;
            isDown = true;
            CnInputManager.pressed[ButtonName] = CnInputManager.pressed.GetValueOrDefault(ButtonName) + 1;
        }

        public void OnPointerUp()
        {
            if (!isDown) return;
            isDown = false;
            CnInputManager.pressed[ButtonName]--;
        }
    }
}
