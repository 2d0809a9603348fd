// Stand-in for the WindowsInput key injection package: nothing reaches the OS. Each key press is logged
// and recorded in KeyboardSimulator.Pressed.
using System.Collections.Generic;
using WindowsInput.Native;

namespace WindowsInput
{
    public class InputSimulator
    {
        public KeyboardSimulator Keyboard { get; } = new KeyboardSimulator();
    }

    public class KeyboardSimulator
    {
        public static readonly List<VirtualKeyCode> Pressed = new List<VirtualKeyCode>();

        public void KeyPress(VirtualKeyCode keyCode)
        {
            UnityEngine.Debug.Log("KeyPress " + keyCode);
            Pressed.Add(keyCode);
        }
    }
}

namespace WindowsInput.Native
{
    public enum VirtualKeyCode { F15 = 0x7E }
}
