/*
 * Keeps score for a hat-stacking game and controls play state and game speed. It waits until
 * FirebaseManager.Instance exists, hides the auth canvas and loads the high score. After that it
 * adds a point each time HatSpawner raises OnHatLanded. Update triples Time.timeScale while the
 * hold action is pressed, unless the game is paused. GameOver shows the game-over and auth UI,
 * clears isPlaying and saves a new best, and Restart undoes this and asks HatSpawner to rebuild
 * the stack. HatSpawner reads the shared isPlaying and IsPaused flags before it drops a hat.
 */
using DG.Tweening;
using System;
using System.Threading.Tasks;
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    [Header("Score")]
    int _score;
    int _highScore;
    FirebaseManager _firebaseManager;
    [SerializeField]
    TMP_Text _scoreTMPText;
    [SerializeField]
    TMP_Text _highScoreTMPText;

    [Header("GameOver")]
    [SerializeField]
    TMP_Text _gameOverScoreUI;
    [SerializeField]
    GameObject _gameOverPanel;
    GameObject _authCanvas;

    public bool isPlaying = true;
    public InputActionReference holdClickAction;

    Vector3 defaultGravity;

    public bool IsPaused;

    [SerializeField]
    private AudioSource _audioSource;

    public event Action OnStartGame;

    /// <summary>
    /// Because Awake awaits, every step after WaitForFirebase runs on a later frame. Until then
    /// _firebaseManager is null and IncrementScore is not subscribed.
    /// </summary>
    private async void Awake()
    {
        if(Instance != null && Instance != this)
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
        else
        {
            Instance = this;
        }

        await WaitForFirebase();

        _firebaseManager = FirebaseManager.Instance;

        _authCanvas = GameObject.FindGameObjectWithTag("AuthCanvas");
        _authCanvas.SetActive(false);
         SetScores();

        HatSpawner.Instance.OnHatLanded += IncrementScore;
    }

    private void OnDisable()
    {
        HatSpawner.Instance.OnHatLanded -= IncrementScore;
        holdClickAction.action.Disable();
    }

    /// <summary>
    /// Polls every 100 ms of real time. It never completes if FirebaseManager.Instance is never
    /// set.
    /// </summary>
    async Task WaitForFirebase()
    {
        while (FirebaseManager.Instance == null)
        {
            await Task.Delay(100); 
        }
    }

    private void OnEnable()
    {
        defaultGravity = Physics.gravity;
        holdClickAction.action.Enable();
    }

    /// <summary>
    /// While paused, neither branch runs, so the 0 time scale set by PauseGame stays in force.
    /// </summary>
    private void Update()
    {
        if (holdClickAction.action.IsPressed() && !IsPaused)
        {
            Time.timeScale = 3f;
        }
        else if(!IsPaused)
        {
            Time.timeScale = 1f;
        }
    }

    private void SetScores()
    {
        _score = 0;
        _scoreTMPText.text = _score.ToString();
        //if user logged in, grab highscore
        if(_firebaseManager.User != null)
        {
             // The coroutine runs on FirebaseManager's object. The callback fills in the high
             // score whenever loading finishes, which can be after play has started.
             _firebaseManager.StartCoroutine(_firebaseManager.LoadUserHighScore((int highscore) => {
                _highScore = highscore;
                _highScoreTMPText.text = _highScore.ToString();
                }));
        }
        else
        {
            _highScore = 0;
            _highScoreTMPText.text = _highScore.ToString();
        }
    }

    private void IncrementScore()
    {
        _audioSource.Play();
        _score++;
        _scoreTMPText.text = _score.ToString();
        _scoreTMPText.transform.DOPunchScale(new Vector3(0.2f, -0.2f, 0), 0.4f, 10, 1);
    }

    public void StartGame()
    {
        Debug.Log("Start Game");
    }

    public void Restart()
    {
        Debug.Log("Restarting");
        _score = 0;
        _scoreTMPText.text = _score.ToString();
        _gameOverPanel.SetActive(false);
        _authCanvas.SetActive(false);
        isPlaying = true;
        // HatSpawner.Reset destroys every spawned hat, moves the camera and background back to
        // their start positions and spawns a fresh first hat.
        HatSpawner.Instance.Reset();
    }

    public void GameOver()
    {
        Debug.Log("Game Over");
        _gameOverPanel.SetActive(true);

        _gameOverScoreUI.text = _score.ToString();


        _authCanvas.SetActive(true);

        isPlaying = false;

        UpdateHighscore();
    }

    public void UpdateHighscore()
    {
        // Uses >=, so a tie also saves. For a guest the best starts at 0, so even a final score of
        // 0 passes; with a best of 5, a score of 5 sends UpdateScore(5).
        if(_score >= _highScore)
        {
            _highScore = _score;
            _highScoreTMPText.text = _highScore.ToString();

            //if user logged in update firebase and leaderboard
            if (_firebaseManager.User != null)
            {
                _firebaseManager.StartCoroutine(_firebaseManager.UpdateScore(_score));
            }
            // Runs for guests as well, but only when the score matched or beat the best.
            _firebaseManager.LoadScoreBoard();
        }
    }

    public void QuitGame()
    {
        Debug.Log("Bye Bye");
        Application.Quit();
    }

    /// <summary>
    /// Unpausing sets the scale to 1 even while the hold is pressed; the next Update then restores
    /// 3.
    /// </summary>
    public void PauseGame(bool isPaused)
    {
        IsPaused = isPaused;
        if (isPaused)
        {
            IsPaused = isPaused;
            Debug.Log("Time Paused");
            Time.timeScale = 0f;
        }
        else if (!isPaused)
        {
            Time.timeScale = 1f;
        }
    }
    
}
