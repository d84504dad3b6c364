/*
 * Counts elapsed time, shows it as minutes and zero-padded seconds, and calls SpawnBoss on every
 * frame from 120 seconds on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    [SerializeField]
    private Text _timerText;

    private float _totalTime = 0;

    private void Update()
    {
        _totalTime += Time.deltaTime;

        int seconds = (int)_totalTime;

        if (seconds >= 120)
            Singleton<EnemySpawner>.Instance.SpawnBoss();

        int minutes = 0;
        // For example, 75 s shows as 1:15 and 65 s shows as 1:05.
        while (seconds >= 60)
        {
            minutes++;
            seconds -= 60;
        }
        _timerText.text = minutes + ":" + ((seconds < 10) ? "0" : "") +seconds;
    }
}
