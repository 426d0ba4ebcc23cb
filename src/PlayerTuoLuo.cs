/*
 * Builds and runs the player's spinner. Start adds a rigidbody and sphere collider, then attaches
 * the model chosen in MyPlayerTuoLuo, a weapon and a hidden citie object as children. Each physics
 * step spins the model and counts down the shield timer. While the left mouse button is held, it
 * also turns and moves the body along the input direction, with the camera following. Touching an
 * Enemy-tagged object while the shield timer is below zero marks the player dead and broadcasts
 * the death event.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerTuoLuo : MonoBehaviour
{
    public GameObject player_Tuoluo;

    public GameObject player_wuqi;

    private Rigidbody _rigidbody;

    private SphereCollider _sphereCollider;

    public GameObject wudi_hudun;

    public GameObject citi;

    // Use this for initialization
    void Start()
    {
        _rigidbody = gameObject.AddComponent<Rigidbody>();
        // Freezing X and Z rotation keeps the body upright while letting it turn about Y toward
        // the input direction.
        _rigidbody.constraints =
            RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

        _sphereCollider = gameObject.AddComponent<SphereCollider>();
        _sphereCollider.center = new Vector3(0, 0.5f, 0);

        OnChangeTuoLuo(MyPlayerTuoLuo.Instance.select_tuoluoid);
        OnChangeWuQi(HaveBulletId());
        OnShowCitie(false);
    }

    public void OnShowCitie(bool isShow)
    {
        // The object is instantiated once and afterwards only toggled.
        if (citi == null)
        {
            citi = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/citie"));
            citi.transform.SetParent(transform);
            citi.transform.localPosition = Vector3.zero;
            citi.transform.localScale = Vector3.one * 1.5f;
            citi.SetActive(isShow);
        }
        else
        {
            citi.SetActive(isShow);
        }
    }

    int HaveBulletId()
    {
        int id = 1;
        // Ids are checked from 5 down to 1, so the highest id with a stored count above zero wins.
        // If none has one, it falls back to 1.
        for (int i = 5; i >= 1; i--)
        {
            int num = PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + i);
            if (num > 0)
            {
                return i;
            }
        }
        return id;
    }

    public void OnChangeTuoLuo(int _tuoluoid)
    {
        if (player_Tuoluo)
        {
            Destroy(player_Tuoluo);
        }



        string name = "gyro_" + DataManager.cfg_TuoLuoBase[_tuoluoid].Icon;
        Debug.Log("陀螺名字==" + name);
        player_Tuoluo = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Tuoluo/" + name));
        player_Tuoluo.transform.SetParent(transform);
        player_Tuoluo.transform.localPosition = Vector3.zero;
        player_Tuoluo.transform.localScale = Vector3.one;

        // The shield is rebuilt with each model change and starts hidden; FixedUpdate shows it
        // while wudi_time is positive.
        if (wudi_hudun)
        {
            Destroy(wudi_hudun);
        }

        wudi_hudun = GameObject.Instantiate(Resources.Load<GameObject>("Effects/dun"));
        wudi_hudun.transform.SetParent(transform);
        wudi_hudun.transform.localPosition = Vector3.zero;
        wudi_hudun.transform.localEulerAngles = new Vector3(-90, 0, 0);
        wudi_hudun.transform.localScale = Vector3.one;
        wudi_hudun.SetActive(false);
    }

    public void OnChangeWuQi(int _wuqiId)
    {
        if (player_wuqi)
        {
            Destroy(player_wuqi);
        }
        Debug.Log("<color=red>武器名字==</color>" + _wuqiId);
        string name = DataManager.cfg_BulletBase[_wuqiId].Prefab;
        player_wuqi = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/WuQi/" + name));
        player_wuqi.transform.SetParent(transform);
        player_wuqi.transform.localPosition = Vector3.zero ;
        player_wuqi.transform.localEulerAngles = Vector3.zero;
        PlayerWuQi playerWuQi = player_wuqi.AddComponent<PlayerWuQi>();
        playerWuQi.wuqiId = _wuqiId;
        player_wuqi.transform.localScale = Vector3.one;
    }

    void FixedUpdate()
    {
        if (player_Tuoluo)
        {
            // The model spins at 80 degrees per second about its local Y axis, whatever the battle
            // state.
            player_Tuoluo.transform.localEulerAngles += new Vector3(0, Time.deltaTime * 80f, 0);
        }

        if (MyPlayerTuoLuo.Instance.isBattle && !MyPlayerTuoLuo.Instance.isDie)
        {
            MyPlayerTuoLuo.Instance.wudi_time = MyPlayerTuoLuo.Instance.wudi_time - Time.deltaTime;
            // At exactly zero neither branch runs, so the shield keeps its previous visibility.
            if (MyPlayerTuoLuo.Instance.wudi_time > 0)
            {
                if (!wudi_hudun.activeSelf)
                {
                    wudi_hudun.SetActive(true);
                }
            }
            else if (MyPlayerTuoLuo.Instance.wudi_time < 0)
            {
                if (wudi_hudun.activeSelf)
                {
                    wudi_hudun.SetActive(false);
                }
            }
            
            
            if (Input.GetMouseButton(0))
            {
                // Each step starts a new one-second camera tween toward the player's position plus
                // CameraState.offest.
                Camera.main.transform.DOMove(transform.position + CameraState.Instance.offest, 1f);
                // Slerp by 5*deltaTime eases the facing toward the input direction instead of
                // snapping to it.
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.LookRotation(InputManager.GetInstance().Direction),
                    5 * Time.deltaTime);
                // Speed is 5 units per second along the normalized direction.
                _rigidbody.MovePosition(transform.position + InputManager.GetInstance().Direction.normalized *
                                        Time.deltaTime * 5f);
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Contact kills only once, and only when the shield timer is below zero, so a value of
        // exactly zero also protects.
        if (other.gameObject.tag == "Enemy" && !MyPlayerTuoLuo.Instance.isDie&& MyPlayerTuoLuo.Instance.wudi_time < 0)
        {
            MyPlayerTuoLuo.Instance.isDie = true;
            Debug.Log("==    玩家死亡       ==");
            // The broadcast is sent only when the event table has an entry for this event.
            if (Messenger.eventTable.ContainsKey(DataEvents.Evt_Player_Die))
            {
                Messenger.Broadcast(DataEvents.Evt_Player_Die);
            }
        }
    }
}
