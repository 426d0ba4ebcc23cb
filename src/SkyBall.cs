using UnityEngine;

/// <summary>
/// Moves a projectile each frame while the player is alive. wuqiId 5 neither moves nor
/// self-destructs; the others die after 6 s.
/// </summary>
public class SkyBall : MonoBehaviour
{
    public  Vector3 dir;
    public int wuqiId;
    public float speed = 0;
    // Start is called before the first frame update
    void Start()
    {
        if (wuqiId!=5)
        {
            Destroy(gameObject, 6f);
        }
        if (wuqiId > 0)
        {
            // Ids above 0 take speed from cfg_BulletBase; otherwise the inspector value is kept.
            speed = DataManager.cfg_BulletBase[wuqiId].Speed;
        }
    }
    private void Update()
    {
        if (!MyPlayerTuoLuo.Instance.isDie)
        {
            // Id 2 moves along dir in local space, and the others move along world forward.
            if (wuqiId == 2)
                transform.Translate(dir.normalized * Time.deltaTime * speed);
            else
            if (wuqiId != 5)
                transform.position += transform.forward * Time.deltaTime * speed;
        }
    }
}
