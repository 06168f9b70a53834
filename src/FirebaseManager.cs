/*
 * Keeps each player's record under users/<user id> in the database, with username and highscore
 * children, and builds the leaderboard from all records. LoadUserHighScore and UpdateScore are
 * coroutines that the caller must run: the first hands the score to its callback only after the
 * read completes, and the second waits for both writes. LoadScoreBoard starts its own coroutine.
 * All three use the root reference set in Awake, and the first two also read the signed-in user's
 * id.
 */
using Firebase.Auth;
using Firebase.Database;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Singleton over Firebase: the signed-in user, their stored best score and the leaderboard.
/// </summary>
public class FirebaseManager : MonoBehaviour
{
    public static FirebaseManager Instance;

    [Header("Leaderboard")]
    [SerializeField]
    Transform _scoreboardContent;
    [SerializeField]
    GameObject _scoreElement;

    DatabaseReference _dbReference;

    /// <summary>
    /// This is read anew on each use, so a newly signed-in user takes effect at the next call.
    /// </summary>
    public FirebaseUser User => FirebaseAuth.DefaultInstance.CurrentUser;

    private void Awake()
    {
        Instance = this;
        _dbReference = FirebaseDatabase.DefaultInstance.RootReference;
    }

    public IEnumerator LoadUserHighScore(Action<int> onLoaded)
    {
        var task = _dbReference.Child("users").Child(User.UserId).GetValueAsync();
        yield return new WaitUntil(() => task.IsCompleted);

        // A user with no stored highscore gives Convert.ToInt32(null), which is 0.
        onLoaded(Convert.ToInt32(task.Result.Child("highscore").Value));
    }

    public IEnumerator UpdateScore(int score)
    {
        var user = _dbReference.Child("users").Child(User.UserId);
        var nameTask = user.Child("username").SetValueAsync(User.DisplayName);
        var scoreTask = user.Child("highscore").SetValueAsync(score);
        yield return new WaitUntil(() => nameTask.IsCompleted && scoreTask.IsCompleted);
    }

    public void LoadScoreBoard()
    {
        StartCoroutine(LoadScoreBoardData());
    }

    IEnumerator LoadScoreBoardData()
    {
        var task = _dbReference.Child("users").GetValueAsync();
        yield return new WaitUntil(() => task.IsCompleted);

        // Rows shown before are replaced, best score first.
        foreach (Transform child in _scoreboardContent)
        {
            Destroy(child.gameObject);
        }
        // Users without a highscore sort as 0, by the same conversion.
        foreach (var user in task.Result.Children.OrderByDescending(u => Convert.ToInt32(u.Child("highscore").Value)))
        {
            var row = Instantiate(_scoreElement, _scoreboardContent);
            row.GetComponent<ScoreElement>().NewScoreElement(user.Child("username").Value.ToString(), Convert.ToInt32(user.Child("highscore").Value));
        }
    }
}
