using UnityEngine;

/// <summary>
/// Turns this object into a collectible coin. It latches into homing once the player is within 5 +
/// super_leng units, then moves toward the player faster each frame. Touching a "Player"-tagged
/// collider plays the gold sound and destroys the coin.
/// </summary>
public class GoldAni : MonoBehaviour
{
    private bool ismove;
    private float _speed;
    private Rigidbody rigidbody;
    void Start()
    {
        // Added at runtime with gravity off, so motion comes only from MovePosition.
        gameObject.AddComponent<Rigidbody>();
        rigidbody = GetComponent<Rigidbody>();
        rigidbody.useGravity = false;
    }
   
    void Update()
    {
        // Once set, ismove stays true even if the player moves away.
        if (!ismove && MyPlayerTuoLuo.Instance.player && Vector3.Distance(transform.position, MyPlayerTuoLuo.Instance.player.transform.position) <= 5f+GameManager.Instance.super_leng)
        {
            ismove = true;
        }
        if (ismove)
        {
            if (MyPlayerTuoLuo.Instance.player)
            {
                // The step per frame grows by 0.1 per second, e.g. 0.2 units per frame after 2 s.
                _speed += Time.deltaTime * 0.1f;

                transform.LookAt(MyPlayerTuoLuo.Instance.player.transform.position);
                rigidbody.MovePosition(transform.position + transform.forward.normalized*_speed);
            }
        }

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_gold_get,80, false);
            Destroy(gameObject);
        }
    }
}
