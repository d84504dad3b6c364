using UnityEngine;
using UnityEngine.UI;

public class Score : Singleton<Score>
{
    [SerializeField]
    private Text _scoreText;

    private int _score = 0;

    public void AddScore(int amount)
    {
        _score += amount;
        _scoreText.text = _score.ToString();
    }
}
