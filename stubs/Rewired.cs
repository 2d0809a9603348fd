// Stand-in for the Rewired input system: player 0's actions and axes as the host sets them for one
// frame (Press, SetAxis, Clear), and the ControlMapper page, which only shows and hides its object.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            readonly Player player = new Player();
            public Player GetPlayer(int playerId) => player;
        }
    }

    public class Player
    {
        readonly HashSet<string> pressed = new HashSet<string>();
        readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public bool GetButtonDown(string actionName) => pressed.Contains(actionName);
        public bool GetButton(string actionName) => pressed.Contains(actionName);
        public float GetAxis(string actionName) => axes.TryGetValue(actionName, out var value) ? value : 0;

        /// <summary>Host: this frame's input.</summary>
        public void Press(string actionName) => pressed.Add(actionName);
        public void SetAxis(string actionName, float value) => axes[actionName] = value;
        public void Clear() { pressed.Clear(); axes.Clear(); }
    }
}

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : UnityEngine.MonoBehaviour
    {
        public void Open() => gameObject.SetActive(true);
        public void Close(bool save) => gameObject.SetActive(false);
    }
}
