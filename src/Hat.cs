/*
 * A hat grows in from zero scale and rides on the spawner until OnDropHat fires. It then turns its
 * physics on, reparents to CanvasParent and unsubscribes, so each hat drops only once. Its first
 * trigger contact with a collider tagged "Hat" is reported once to HatSpawner.HatLanded.
 */
using DG.Tweening;
using UnityEngine;

public class Hat : MonoBehaviour
{
    HatSpawner _spawner;
    bool _hasLanded;
    void Start()
    {
        _spawner = HatSpawner.Instance;
        _spawner.OnDropHat += Drop;

        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    private void OnDisable()
    {
        _spawner.OnDropHat -= Drop;
    }

    public void Drop()
    {
        // Stops the grow-in tween so it does not fight the punch tween.
        transform.DOKill();
        transform.DOPunchScale(new Vector3(0.2f, -0.2f, 0), 0.4f, 10, 1);
        GetComponent<Rigidbody2D>().simulated = true;
        // Reparenting stops the hat from following the spawner's back-and-forth motion.
        transform.parent = _spawner.CanvasParent;
        _spawner.OnDropHat -= Drop;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Hat")
        {
            Landed();
        }
    }

    public void Landed()
    {
        // A hat touching several hats, or one hat more than once, still counts as only one
        // landing.
        if (_hasLanded)
        {
            return;
        }

        Debug.Log("Landed");
        transform.DOPunchScale(new Vector3(-0.05f, 0f, 0), 0.2f, 10, 1);
        _spawner.HatLanded();

        _hasLanded = true;

    }
}
