using UnityEngine;

/// <summary>
/// Pause toggles the menu, Play resumes; game time stands still while paused.
/// </summary>
public class PauseMenu : Singleton<PauseMenu>
{
    [SerializeField]
    private GameObject _pausePanel;

    private bool _isPaused = false;

    private void Awake()
    {
        _pausePanel.SetActive(false);
    }

    private void Update()
    {
        if (InputManager.Instance.Pause())
        {
            SetPaused(!_isPaused);
        }
        else if (_isPaused && InputManager.Instance.Play())
        {
            SetPaused(false);
        }
    }

    private void SetPaused(bool paused)
    {
        _isPaused = paused;
        _pausePanel.SetActive(paused);
        Time.timeScale = paused ? 0 : 1;
    }

    public bool IsPaused()
    {
        return _isPaused;
    }
}
