/*
 * Runs one enemy. Start scales the blood by the configured multiplier, adds a Rigidbody and grows
 * the enemy to its configured size. FixedUpdate faces the player and walks forward; enemy types
 * with a positive Jump place a warning marker, then leap 8 units after a 1 s pause. Bullets hurt
 * it once on trigger entry and then at a fixed interval while they stay inside. Reaching zero
 * blood or touching water destroys it. OnDisable then drops gold, spawns split children for enemy
 * id 4, lowers EnemyPos's counts and broadcasts the refresh that GameFirePanel listens for.
 */
using System.Numerics;
using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class SingleEnemy : MonoBehaviour
{
    public EnemyBase _EnemyBase;
    public  int           enemyid;
    private Rigidbody     _rigidbody;
    public  float         speed;
    /// <summary>
    /// A BigInteger, so scaling and damage are whole-number arithmetic without overflow.
    /// </summary>
    public  BigInteger    blood;
    public  BigInteger    total_blood;
    private bool          isEnter;
    /// <summary>
    /// Time since the last damage tick while a bullet stays inside; reset on entry and after each
    /// tick.
    /// </summary>
    private float         triggerTime;
    public  bool          isTiaoTiao;
    public  float         jump_time;
    private GameObject    _warn;

    private void Start()
    {
        isTiaoTiao =false;
        // Starting at 2 makes the first leap possible as soon as the player is within 8 units.
        jump_time = 2;
        // Records the value before scaling, which later sets the split children's blood; their own
        // Start scales it.
        total_blood = blood;
        // The multiplier is truncated to hundredths and applied before the divide. For example,
        // 1000 with Blood 1.257 gives 1000 * 125 / 100 = 1250.
        blood = blood * (int)(_EnemyBase.Blood * 100) / 100;
        speed = 3;
        enemyid                = _EnemyBase.ID;
        _rigidbody             = this.gameObject.AddComponent<Rigidbody>();
        // Only Y rotation stays free, so contacts cannot tip the enemy; LookAt sets its facing
        // each step.
        _rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        // Split children, whose names contain "xiao_", keep the 0.5 scale given at spawn. Others
        // tween to Size over 1.5 × Size seconds; for example, Size 2 reaches scale 2 in 3 s.
        if (this.gameObject.name.SubstringCount("xiao_") == 0)
        {
            transform.DOScale(Vector3.one * _EnemyBase.Size, 1.5f * _EnemyBase.Size);
        }
    }


    private void FixedUpdate()
    {
        if (MyPlayerTuoLuo.Instance.player)
        {
            Vector3 dir = new Vector3(MyPlayerTuoLuo.Instance.player.transform.position.x,
                this.transform.position.y, MyPlayerTuoLuo.Instance.player.transform.position.z);
            this.transform.LookAt(dir);
            if (_EnemyBase.Jump > 0)
            {
                if (!isTiaoTiao)
                {
                    jump_time += Time.deltaTime;
                    // Walking and the leap timer run only while no leap is in progress.
                    _rigidbody.MovePosition(this.transform.position + this.transform.forward * Time.deltaTime * speed);
                    if (jump_time >= 2&& Vector3.Distance(this.transform.position, MyPlayerTuoLuo.Instance.player.transform.position) <= 8)
                    {
                        isTiaoTiao = true;
                        // The landing point is fixed when the leap is chosen: 8 units ahead and 1
                        // up. It does not follow the player afterwards.
                        Vector3 _endPos = this.transform.position + this.transform.forward.normalized * 8 +
                                          new Vector3(0, 1, 0);
                        _warn = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/warn"));
                        _warn.transform.position = this.transform.position;
                        _warn.transform.LookAt(dir);
                        DOVirtual.DelayedCall(1f, () =>
                        {
                            // A soldier killed during the warning does not leap.
                            if (!this)
                            {
                                return;
                            }
                            transform.DOMove(_endPos, 1f).OnComplete(() =>
                            {
                                // The leap state resets only if the warning marker still exists
                                // when the move ends.
                                if (_warn)
                                {
                                    jump_time = 0;
                                    isTiaoTiao = false;
                                    Destroy(_warn);
                                }
                            });
                        });
                    }
                }
            }
            else
            {
                _rigidbody.MovePosition(this.transform.position + this.transform.forward * Time.deltaTime * speed);
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == "water")
        {
            // Destroying the enemy here still triggers OnDisable, so falling into water also drops
            // gold and lowers the enemy count.
            this.gameObject.name = "Out scene";
            Debug.Log("gameObject.name  =" + this.gameObject.name);
            if (_warn)
            {
                Destroy(_warn);
            }
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "zidan")
        {
            // Stops the interval damage in OnTriggerStay until another bullet enters.
            isEnter = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "zidan")
        {
            if (isEnter)
            {
                triggerTime += Time.deltaTime;
                // The tick always uses weapon 5's SpeedTime, scaled like the gun's fire rate; with
                // speed_max 1 a bullet that stays deals play_attack every SpeedTime seconds.
                if (triggerTime > DataManager.cfg_BulletBase[5].SpeedTime * (1 / GameManager.Instance.speed_max))
                {
                    blood -= GameManager.Instance.play_attack;
                    triggerTime = 0;
                    if (blood <= 0)
                    {
                        GameObject light = GameObject.Instantiate(Resources.Load<GameObject>("Effects/Dead_light"));
                        light.transform.position = this.transform.position;
                        Destroy(light, 2);
                        if (_warn)
                        {
                            Destroy(_warn);
                        }
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        GameObject light =
                            GameObject.Instantiate(Resources.Load<GameObject>("Effects/hit"));
                        light.transform.position = other.transform.position;
                        Destroy(light, 2);
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "zidan")
        {
            // Fills in play_attack when it is not positive, so the hit below takes blood.
            OnCheckAttackValue();
            isEnter     = true;
            // The first interval tick comes a full interval after this entry hit.
            triggerTime = 0;
            blood -= GameManager.Instance.play_attack;
            Debug.Log("<color=red>攻击力===</color>=" + GameManager.Instance.play_attack);
            if (blood <= 0)
            {
                GameObject light = GameObject.Instantiate(Resources.Load<GameObject>("Effects/Dead_light"));
                light.transform.position = this.transform.position;
                Destroy(light, 2);
                if (_warn)
                {
                    Destroy(_warn);
                }
                Destroy(this.gameObject);
            }
            else
            {
                GameObject light = GameObject.Instantiate(Resources.Load<GameObject>("Effects/hit"));
                light.transform.position = other.transform.position;
                Destroy(light, 2);
            }

            // An id 4 bullet stops and widens its collider from 0.05 to 2 over 0.1 s before it is
            // destroyed, so it can reach other enemies nearby.
            if (other.GetComponent<SkyBall>()?.wuqiId == 4)
            {
                other.gameObject.GetComponent<SkyBall>().speed = 0;
                DOVirtual.Float(0.05f, 2f, 0.1f, (value) =>
                {
                    other.gameObject.GetComponent<CapsuleCollider>().radius = value;
                }).OnComplete(() => { Destroy(other.gameObject); });
            }

            // Ids 1 and 2 are destroyed on their first hit. Other ids are not removed here, so
            // they can keep passing through or staying inside.
            if (other.GetComponent<SkyBall>()?.wuqiId == 1||other.GetComponent<SkyBall>()?.wuqiId==2)
            {
                Destroy(other.gameObject);
            }
        }
    }

    private void OnCheckAttackValue()
    {
        if (GameManager.Instance.play_attack <= 0)
        {
            // The sum of the two upgrade counts indexes cfg_AttackUp, and half of that entry's
            // converted Attack becomes the attack.
            int dengji = PlayerPrefs.GetInt(DataCounts.Player_Up_ads_number) +
                         PlayerPrefs.GetInt(DataCounts.Player_Up_gold_number);
            GameManager.Instance.play_attack = DataManager.cfg_AttackUp[dengji].Attack.GetChangeNumber() / 2;
        }
    }

    /// <summary>
    /// Set when the application quits, so that the teardown that follows drops, splits and counts
    /// nothing.
    /// </summary>
    private static bool isQuitting;

    private void OnApplicationQuit()
    {
        // Static, so one quit silences OnDisable for every enemy.
        isQuitting = true;
    }

    /// <summary>
    /// Runs on every disable but the quit's, not only on death, so every other exit is counted as a
    /// kill and pays gold.
    /// </summary>
    private void OnDisable()
    {
        if (isQuitting)
        {
            return;
        }
        if (_warn)
        {
            Destroy(_warn);
        }
        GameObject gold = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/gold"));
        gold.transform.position = this.transform.position;
        gold.AddComponent<GoldAni>();
        // Splitting happens before the count changes, so the children are already in enemy_list
        // when the refresh goes out.
        OnFenLieBing();
        // Each disable lowers the remaining count by one and raises the kill count that
        // GameFirePanel later multiplies into gold.
        EnemyPos.Instance.enemy_total_number--;
        EnemyPos.Instance.reward_gold++;
        if (Messenger.eventTable.ContainsKey(DataEvents.Evt_refresh_enemynumber))
        {
            Messenger.Broadcast(DataEvents.Evt_refresh_enemynumber);
        }
    }

    private void OnFenLieBing()
    {
        // Only enemy id 4 splits, and only when it is not itself a child, so children never split
        // again.
        if (enemyid == 4 && this.gameObject.name.SubstringCount("xiao_")==0)
        {
            Vector3 pos = this.transform.position;
            // Four children are placed at 0, 90, 180 and 270 degrees, 1 unit out and 1 up. The
            // angle is converted with 3.14 as pi, so the 90-degree child lands at about (0.0008,
            // 1).
            for (int i = 0; i < 360; i += 90)
            {
                float offX = 1f * Mathf.Cos(i * 3.14f / 180);
                float offZ = 1f * Mathf.Sin(i * 3.14f / 180);
                GameObject _eneny = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/xiao_fenliebing"));
                // The collider stays off until the 0.1 s spread move completes.
                _eneny.GetComponent<CapsuleCollider>().enabled = false;
                _eneny.transform.position      = pos;
                _eneny.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                _eneny.AddComponent<SingleEnemy>()._EnemyBase = _EnemyBase;
                // Half of the parent's blood before scaling. The child's own Start scales it by
                // Blood.
                _eneny.GetComponent<SingleEnemy>().blood        = total_blood/2;
                // Adding each child to enemy_list lets PlayerWuQi.RetrueTarget aim at it.
                EnemyPos.Instance.enemy_list.Add(_eneny);
                _eneny.transform.DOMove(pos + new Vector3(offX, 1f, offZ), 0.1f).OnComplete(() =>
                {
                    _eneny.GetComponent<CapsuleCollider>().enabled = true;
                });
            }
        }
    }
}
