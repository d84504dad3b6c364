// Stand-in for the Rewired input library: player 0's actions by name. The host's part holds the
// axes and buttons with SetAxis and SetButton, as the devices would.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            private readonly Player _player = new Player();

            public Player GetPlayer(int playerId) => playerId == 0 ? _player : null;
        }
    }

    public class Player
    {
        private readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private readonly Dictionary<string, int> _pressedFrames = new Dictionary<string, int>();

        public float GetAxis(string actionName) => _axes.GetValueOrDefault(actionName);
        public bool GetButton(string actionName) => _pressedFrames.ContainsKey(actionName);
        // True only on the frame of the press.
        public bool GetButtonDown(string actionName) => _pressedFrames.GetValueOrDefault(actionName, -1) == Time.frameCount;

        public void SetAxis(string actionName, float value) { _axes[actionName] = value; }

        // Held from the next frame on, until released.
        public void SetButton(string actionName, bool held)
        {
            if (!held) _pressedFrames.Remove(actionName);
            else _pressedFrames.TryAdd(actionName, Time.frameCount + 1);
        }
    }
}
