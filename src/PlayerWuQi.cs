/*
 * Drives the player's twin guns. Each frame during battle and while alive, it picks the nearest
 * enemy. Within 15 units it turns the body toward that enemy; within 8 units it also aims both
 * barrels and fires on a timer taken from the weapon's BulletBase.SpeedTime. Otherwise it turns
 * toward the input direction and returns the barrels to their rest angles. Before each shot it
 * switches to the highest weapon id that has stored ammo, spawns bullets from both Fire points,
 * spends ammo and refreshes GameFirePanel. Start finds the barrels, fire points and effect by
 * child name.
 */
using UnityEngine;

public class PlayerWuQi : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by the particle system on the "Start_light" child when that child exists.
    /// The barrel and fire fields below are found the same way.
    /// </summary>
    public ParticleSystem effect;
    public GameObject right_fire;
    public GameObject left_fire;
    public GameObject R_qiang;
    public GameObject L_qiang;
    /// <summary>
    /// Rest rotation read from the hierarchy in Start and restored each frame no target is within
    /// 15 units.
    /// </summary>
    public Vector3    R_startR;
    public Vector3    L_startR;
    public GameObject huoqiang_R;
    public GameObject huoqiang_L;
    public GameObject Target;
    /// <summary>
    /// Index into cfg_BulletBase; OnFireBullet may replace it with HaveBulletId's result before
    /// each shot.
    /// </summary>
    public int        wuqiId;
    private BulletBase _bulletBase;
    /// <summary>
    /// Grows only while in battle and alive, and resets to 0 on each shot.
    /// </summary>
    private float     _timeFire;

    private void Start()
    {
        _bulletBase = DataManager.cfg_BulletBase[wuqiId];
        OnSetGameObject();
        // Keeps the muzzle effect off when the gun is created outside a battle.
        if (!MyPlayerTuoLuo.Instance.isBattle && effect.isPlaying)
        {
            effect.Stop();
        }

        _timeFire = 0;
    }

    private void OnFireBullet()
    {
        // A weapon change is pushed to PlayerTuoLuo so its visuals follow the ammo actually held.
        if (wuqiId != HaveBulletId())
        {
            wuqiId = HaveBulletId();
            MyPlayerTuoLuo.Instance.PlayerTuoLuo.OnChangeWuQi(wuqiId);
        }

        // Reloaded after a possible switch so OnCreateBullet uses the new weapon's prefab.
        _bulletBase = DataManager.cfg_BulletBase[wuqiId];
        // Both sides fire, so one shot spawns two bullets, or six with weapon 2's spread.
        OnCreateBullet(right_fire);
        OnCreateBullet(left_fire);
        // Each weapon id has its own sound. Id 5 passes true as the third argument, and
        // OnDeleteClip is called once its ammo reaches zero.
        if (wuqiId == 1 || wuqiId == 2)
        {
            GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_shou_sandan, 80, false);
        }
        else if (wuqiId == 3)
        {
            GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_chuanxinjian, 80, false);
        }
        else if (wuqiId == 4)
        {
            GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_dapao, 100, false);
        }
        else if (wuqiId == 5)
        {
            GameManager.Instance.audioSourceManager.OnPlayClip(ResPath.clip_penhuoqiang, 80, true);
        }

        // Ids above 1 spend one unit per shot, not one per side; for example, 10 stored becomes 9.
        // HaveBulletId only returns such an id when its count is positive, so the stored value
        // does not drop below 0 here.
        if (wuqiId > 1)
        {
            int num1 = PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + wuqiId);
            num1 = num1 - 1;
            PlayerPrefs.SetInt(DataCounts.Data_Bullet_id_Number + wuqiId, num1);
            if (wuqiId == 5 && num1 <= 0)
            {
                GameManager.Instance.audioSourceManager.OnDeleteClip();
            }
        }
        
        // Refreshes the panel's weapon icon and ammo count after the decrement.
        GameFirePanel.Instace.OnQiang(wuqiId);
    }

    private int HaveBulletId()
    {
        // Scans from 5 down, so the highest id with a positive count wins. For example, id 3 with
        // 4 rounds and id 5 with 0 returns 3. With nothing stored it falls back to 1, and 0 is
        // never returned.
        for (int i = 5; i >= 1; i--)
        {
            if (PlayerPrefs.GetInt(DataCounts.Data_Bullet_id_Number + i) > 0)
            {
                return i;
            }
        }

        return 1;
    }

    private void Update()
    {
        if (MyPlayerTuoLuo.Instance.isBattle && !MyPlayerTuoLuo.Instance.isDie)
        {
            // The timer keeps running with no target, so the first shot after an enemy comes
            // within 8 units can fire at once.
            _timeFire += Time.deltaTime;
            Target = RetrueTarget();
            if (Target!=null&& Vector3.Distance(Target.transform.position, this.transform.position) < 15)
            {
                // The target point is flattened to the gun's own height, so the body only yaws.
                Vector3 dir = new Vector3(Target.transform.position.x, this.transform.position.y, Target.transform.position.z);
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir - this.transform.position), 10 * Time.deltaTime);
                if (Vector3.Distance(Target.transform.position, this.transform.position) <= 8)
                {
                    // The barrels aim at a point 0.5 units above that flattened position.
                    Vector3 dir1 = new Vector3(0, 0.5f, 0);
                    R_qiang.transform.rotation = Quaternion.Slerp(R_qiang.transform.rotation, Quaternion.LookRotation((dir + dir1) - R_qiang.transform.position), 10 * Time.deltaTime);
                    L_qiang.transform.rotation = Quaternion.Slerp(L_qiang.transform.rotation, Quaternion.LookRotation((dir + dir1) - L_qiang.transform.position), 10 * Time.deltaTime);
                    // The interval is SpeedTime times 1/speed_max; with speed_max 1 it equals
                    // SpeedTime.
                    if (_timeFire >= _bulletBase.SpeedTime * (1 / GameManager.Instance.speed_max))
                    {
                        _timeFire = 0;
                        OnFireBullet();
                    }

                    // Between 8 and 15 units the effect keeps whatever state it had; only the
                    // 8-unit zone starts it and the flame objects.
                    if (!effect.isPlaying)
                    {
                        effect.Play();
                        if (huoqiang_L)
                        {
                            huoqiang_L.SetActive(true);
                        }

                        if (huoqiang_R)
                        {
                            huoqiang_R.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                // Leaving the 15-unit range stops the effect for every weapon but 5.
                if (effect.isPlaying&&wuqiId!=5)
                {
                    effect.Stop();
                    if (huoqiang_L)
                    {
                        huoqiang_L.SetActive(false);
                    }

                    if (huoqiang_R)
                    {
                        huoqiang_R.SetActive(false);
                    }
                }
              
                // The body turns toward the drag direction at half the target-tracking rate.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(InputManager.GetInstance().Direction), 5 * Time.deltaTime);
                // The barrels snap back rather than slerp.
                R_qiang.transform.localEulerAngles = R_startR;
                L_qiang.transform.localEulerAngles = L_startR;
            }
        }
    }

    /// <summary>
    /// Returns the nearest live entry of enemy_list, or null when the list is empty or holds no
    /// live entry. A dis of 0 marks that no candidate is chosen yet, so the first live entry seeds
    /// it and later ones replace it only when strictly closer.
    /// </summary>
    private GameObject RetrueTarget()
    {
        float dis    = 0;
        GameObject target = null;
        if (EnemyPos.Instance.enemy_list.Count > 0)
        {
            for (int i = 0; i < EnemyPos.Instance.enemy_list.Count; i++)
            {
                if (EnemyPos.Instance.enemy_list[i]?.gameObject && dis == 0)
                {
                    dis = Vector3.Distance(EnemyPos.Instance.enemy_list[i].transform.position, this.transform.position);
                    target = EnemyPos.Instance.enemy_list[i];
                }

                if (EnemyPos.Instance.enemy_list[i]?.gameObject && dis >
                    Vector3.Distance(EnemyPos.Instance.enemy_list[i].transform.position, this.transform.position))
                {
                    dis = Vector3.Distance(EnemyPos.Instance.enemy_list[i].transform.position, this.transform.position);
                    target = EnemyPos.Instance.enemy_list[i];
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Looks only at direct children at each level: "Start_light", then "R_qiang"/"L_qiang", then
    /// "Fire", then "huoqiang". Fields whose names are not found keep their inspector values.
    /// </summary>
    private void OnSetGameObject()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject obj = this.transform.GetChild(i).gameObject;
            
            if (obj.name == "Start_light")
            {
                effect = obj.GetComponent<ParticleSystem>();
                for (int n = 0; n < obj.transform.childCount; n++)
                {
                    GameObject obj2 = obj.transform.GetChild(n).gameObject;
                    if (obj2.name == "R_qiang")
                    {
                        R_startR = obj2.transform.localEulerAngles;
                        R_qiang  = obj2;
                        for (int j = 0; j < obj2.transform.childCount; j++)
                        {
                            GameObject obj3 = obj2.transform.GetChild(j).gameObject;
                            if (obj3.name == "Fire")
                            {
                                right_fire = obj3;
                                for (int l = 0; l < obj3.transform.childCount; l++)
                                {
                                    if (obj3.transform.GetChild(l).name == "huoqiang")
                                    {
                                        huoqiang_R = obj3.transform.GetChild(l).gameObject;
                                    }
                                }
                            }
                            
                        }
                    }

                    if (obj2.name == "L_qiang")
                    {
                        L_qiang = obj2;
                        L_startR = obj2.transform.localEulerAngles;
                        for (int j = 0; j < obj2.transform.childCount; j++)
                        {
                            GameObject obj3 = obj2.transform.GetChild(j).gameObject;
                            if (obj3.name == "Fire")
                            {
                                left_fire = obj3;
                                for (int l = 0; l < obj3.transform.childCount; l++)
                                {
                                    if (obj3.transform.GetChild(l).name == "huoqiang")
                                    {
                                        huoqiang_L = obj3.transform.GetChild(l).gameObject;
                                    }
                                }
                            }
                        }
                    }
                }
            } 
        }
      
        
    }

    private void OnCreateBullet(GameObject posObj)
    {
        // Ids 1, 3 and 4 spawn one bullet that takes the Fire point's world rotation and carries
        // its id in SkyBall. Id 2 goes to the spread. Other ids spawn nothing here, leaving the
        // effect and flame objects as their visible fire.
        if (wuqiId == 1 || wuqiId == 3 || wuqiId == 4)
        {
            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/WuQi/Bullets/" + _bulletBase.Prefab));
            obj.transform.position            = posObj.transform.position;
            obj.AddComponent<SkyBall>().wuqiId = wuqiId;
            obj.transform.localEulerAngles     = posObj.transform.eulerAngles;
        }
        if (wuqiId == 2)
        {
            OnFireSanDanQiang(posObj);
        }
    }

    /// <summary>
    /// Fires three pellets, rotated 0, +15 and -15 degrees about Y from the Fire point's forward.
    /// Their flight direction goes through SkyBall.dir rather than the bullet's rotation.
    /// </summary>
    private void OnFireSanDanQiang(GameObject posObj)
    {
        if (wuqiId == 2)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject obj = null;
                if (i == 0)
                {
                    Vector3 dir = Quaternion.Euler(0, 0, 0) * posObj.transform.forward;
                    obj             = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/WuQi/Bullets/" + _bulletBase.Prefab));
                    obj.transform.position              = posObj.transform.position;//子弹生成的位置
                    obj.AddComponent<SkyBall>().wuqiId  = wuqiId;
                    obj.GetComponent<SkyBall>().dir = dir;//子弹飞行方法
                }
                else if (i == 1)
                {
                    Vector3 dir = Quaternion.Euler(0, 15, 0) * posObj.transform.forward;
                    obj             = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/WuQi/Bullets/" + _bulletBase.Prefab));
                    obj.transform.position              = posObj.transform.position;//子弹生成的位置
                    obj.AddComponent<SkyBall>().wuqiId  = wuqiId;
                    obj.GetComponent<SkyBall>().dir = dir;//子弹飞行方法
                }
                else if (i == 2)
                {
                    Vector3 dir = Quaternion.Euler(0, -15, 0) * posObj.transform.forward;
                    obj                                 = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/WuQi/Bullets/" + _bulletBase.Prefab));
                    obj.transform.position              = posObj.transform.position;//子弹生成的位置
                    obj.AddComponent<SkyBall>().wuqiId  = wuqiId;
                    obj.GetComponent<SkyBall>().dir = dir;//子弹飞行方法
                }

                if (obj)
                {
                    // The index suffix tells the three pellets apart by name.
                    obj.name  = "散弹枪=" + i;
                }
            }
        }
    }
}
