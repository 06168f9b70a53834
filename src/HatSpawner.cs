/*
 * The spawner slides back and forth between two points and carries the current hat as its child.
 * OnClick drops that hat. Each landing pans the camera and background up and spawns the next hat
 * one _panUpDistance higher. Start records the reset positions, and Reset restores them, destroys
 * every hat and spawns a new first hat.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HatSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject _hat;

    [SerializeField]
    public Transform CanvasParent;

    [SerializeField]
    private float _speed;

    [SerializeField]
    private float _distance;

    [SerializeField]
    private float _panUpDistance;

    Vector3 _startPos;
    Vector3 _resetStartPos;
    Vector3 _endPos;
    Vector3 _resetEndPos;
    Vector3 _resetCamPos;
    Vector3 _resetBGPos;

    public GameObject CurrentHat;

    [SerializeField]
    private Camera _currentCamera;

    [SerializeField]
    private GameObject _background;

    [SerializeField]
    private int _backgroundParallaxModifier = 1;

    [SerializeField]
    private CosmoManager _cosmoManager;

    List<GameObject> _spawnedHats = new List<GameObject>();

    public event Action OnDropHat;
    public event Action OnHatLanded;

    public static HatSpawner Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }

        // MoveCamera is subscribed before SpawnHat, so the camera pan starts before the next hat
        // appears.
        OnHatLanded += MoveCamera;
        OnHatLanded += SpawnHat;
    }

    private void OnDestroy()
    {
        OnHatLanded -= MoveCamera;
        OnHatLanded -= SpawnHat;
    }

    void Start()
    {
        // The track spans _distance on each side; a spawner at x 0 with _distance 3 moves between
        // x -3 and x 3.
        _resetStartPos = new Vector3(transform.position.x - _distance, transform.position.y, transform.position.z);
        _resetEndPos = new Vector3(transform.position.x + _distance, transform.position.y, transform.position.z);
        _resetCamPos = _currentCamera.transform.position;
        _resetBGPos = _background.transform.position;
        Reset();
    }

    void Update()
    {
        // Time.time is scaled, so the 3x hold also speeds up the sway. With _speed 0.5, one pass
        // takes 2 seconds.
        float time = Mathf.PingPong(Time.time * _speed, 1f);
        transform.position = Vector3.Lerp(_startPos, _endPos, time);
    }

    /// <summary>
    /// Every hat still subscribed to OnDropHat is dropped at once.
    /// </summary>
    void OnClick()
    {
        if(!GameManager.Instance.isPlaying || GameManager.Instance.IsPaused)
        {
            return;
        }

        OnDropHat?.Invoke();
        CurrentHat = null;
        _cosmoManager.SwitchCosmo(true);
    }

    public void SpawnHat()
    {
        // Clears any hold speed-up only until GameManager's next Update checks the hold again.
        Time.timeScale = 1f;
        // Raises the track after each landing; with start y 0 and _panUpDistance 2, it sits at y 6
        // after three landings.
        _startPos = new Vector3(_startPos.x, _startPos.y + _panUpDistance, _startPos.z);
        _endPos = new Vector3(_endPos.x, _endPos.y + _panUpDistance, _endPos.z);

        CurrentHat = Instantiate(_hat, transform);
        _spawnedHats.Add(CurrentHat);
        _cosmoManager.SwitchCosmo(false);
    }

    public void MoveCamera()
    {
        _currentCamera.transform.DOMoveY(_currentCamera.transform.position.y + _panUpDistance, 0.5f, false).SetEase(Ease.InOutSine);

        // The target is read from the camera's position at call time; with camera y 0, pan 2 and
        // modifier 1, the background moves to y 1.
        _background.transform.DOMoveY(_currentCamera.transform.position.y + _panUpDistance - _backgroundParallaxModifier, 0.5f, false).SetEase(Ease.InOutSine);

    }


    private void OnDebug()
    {
    }

    /// <summary>
    /// Start also calls this, which creates the first hat. Dropped hats are destroyed too, because
    /// every hat is added to _spawnedHats.
    /// </summary>
    public void Reset()
    {
        _startPos = _resetStartPos;
        _endPos = _resetEndPos;
        _currentCamera.transform.position = _resetCamPos;
        _background.transform.position = _resetBGPos;

        if (_spawnedHats != null)
        {
            foreach (var hat in _spawnedHats)
            {
                Destroy(hat.gameObject);
            }
            _spawnedHats.Clear();
        }

        CurrentHat = Instantiate(_hat, transform);
        _spawnedHats.Add(CurrentHat);
        _cosmoManager.SwitchCosmo(false);
    }

    public void HatLanded()
    {
        OnHatLanded?.Invoke();
    }

}
