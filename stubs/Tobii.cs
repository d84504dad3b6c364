// Stand-in for the Tobii eye-tracking SDK, a device: the host's part sets the gaze point that the
// tracker would report (SetGazePoint), or leaves it invalid.
using UnityEngine;

namespace Tobii.EyeTracking
{
    public struct GazePoint
    {
        public Vector2 Screen;
        public bool IsValid;
    }

    public static class EyeTracking
    {
        private static GazePoint _gazePoint;

        public static void Initialize() { }

        public static GazePoint GetGazePoint() => _gazePoint;

        public static void SetGazePoint(Vector2 screen, bool isValid) { _gazePoint = new GazePoint { Screen = screen, IsValid = isValid }; }
    }
}
