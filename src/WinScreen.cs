/*
 * Stays hidden until ShowWinScreen is called. It then shows the panel, scrolls the text from local
 * y -550 to 200 over 15 seconds, waits 4 more seconds and loads scene 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WinScreen : Singleton<WinScreen>
{
    [SerializeField]
    private GameObject _winPanel;

    [SerializeField]
    private Transform _winText;

    private float _offScreenY = -550f;
    private float _stopY = 200f;

    private void Awake()
    {
        // The text starts at its start height with the panel hidden, so each scroll begins from
        // the same place.
        _winText.transform.SetLocalY(_offScreenY);
        _winPanel.SetActive(false);
    }

    public void ShowWinScreen()
    {
        _winPanel.SetActive(true);

        StartCoroutine("ScrollText");
    }

    IEnumerator ScrollText()
    {

        float timeElapsed = 0;
        float scrollTime = 15;

        while (timeElapsed < scrollTime)
        {

            timeElapsed += Time.deltaTime;

            // After 7.5 seconds the text is halfway, at local y -175.
            _winText.transform.SetLocalY(Mathf.Lerp(_offScreenY, _stopY, timeElapsed / scrollTime));
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(4);

        SceneManager.LoadScene(0);
    }
}
