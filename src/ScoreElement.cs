/*
 * Writes a username and an integer score into two assigned text fields.
 */
using TMPro;
using UnityEngine;

public class ScoreElement : MonoBehaviour
{
    public TMP_Text usernameText;
    public TMP_Text _scoreText;

    public void NewScoreElement(string _username, int _score)
    {
        usernameText.text = _username;
        _scoreText.text = _score.ToString();
    }
}
