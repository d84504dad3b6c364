/*
 * Each frame shows the current screen gaze point, rounded to whole pixels, in two text labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Tobii.EyeTracking;

public class PrintGazePosition : MonoBehaviour
{
    public Text xCoord;
    public Text yCoord;

    private void Update()
    {
        Vector2 gazeValue = EyeTracking.GetGazePoint().Screen;

        // An invalid gaze sample leaves the labels showing the last valid position.
        if (EyeTracking.GetGazePoint().IsValid)
        {
            Vector2 gazePosition = new Vector2(Mathf.RoundToInt(gazeValue.x), Mathf.RoundToInt(gazeValue.y));

            xCoord.text = "x (in px): " + gazePosition.x;
            yCoord.text = "y (in px): " + gazePosition.y;
        }
    }
}
