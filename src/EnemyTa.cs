/*
 * Drives one enemy tower. While the player is in battle and alive, it faces the player and spawns
 * an enemy every 0.5 to 1 seconds until its quota for the level runs out. Start splits the level's
 * Enemy_Number into per-type counts. OnCreateEnemy spends them in order from type 1 to 5 and
 * registers each spawn in EnemyPos.enemy_list. On the tower-destroy event, a tower with no enemies
 * left plays an effect and removes itself.
 */
using UnityEngine;

public class EnemyTa : MonoBehaviour
{
    public int game_level;
    private LevelBase _levelBase;
    public int enemy_Number;
    public int enemy1_number;
    public int enemy2_number;
    public int enemy3_number;
    public int enemy4_number;
    public int enemy5_number;
    private float _timeEnemy;
    private float chubing_Time;
    // Use this for initialization
    private void Start()
    {
        chubing_Time = Random.Range(0.5f, 1f);
        _levelBase = DataManager.cfg_LevelBase[GameManager.Instance.game_level];
        enemy_Number = _levelBase.Enemy_Number;
        // Shares are truncated per type. Enemy_Number 10 with Enemy1 0.35 and Enemy2 0.65 gives 3
        // and 6, leaving one spawn for the default type below.
        enemy1_number = (int) (enemy_Number * _levelBase.Enemy1);
        enemy2_number = (int) (enemy_Number * _levelBase.Enemy2);
        enemy3_number = (int) (enemy_Number * _levelBase.Enemy3);
        enemy4_number = (int) (enemy_Number * _levelBase.Enemy4);
        enemy5_number = (int) (enemy_Number * _levelBase.Enemy5);
        _timeEnemy = 0;

        Messenger.AddListener(DataEvents.Evt_Ta_Boom, OnTaBoom);
        
    }

    void OnCreateEnemy()
    {
        if (enemy_Number > 0)
        {
            // When every per-type count is spent but enemy_Number is still positive, the default
            // type 1 is spawned, so leftovers from truncation become type 1 enemies.
            int type = 1;
            if (enemy1_number > 0)
            {
                type = 1;
                enemy1_number--;
            }
            else if (enemy2_number > 0)
            {
                type = 2;
                enemy2_number--;
            }
            else if (enemy3_number > 0)
            {
                type = 3;
                enemy3_number--;
            }
            else if (enemy4_number > 0)
            {
                type = 4;
                enemy4_number--;
            }
            else if (enemy5_number > 0)
            {
                type = 5;
                enemy5_number--;
            }
            enemy_Number--;
            EnemyBase enemyBase = DataManager.cfg_EnemyBase[type];
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/" + enemyBase.Prefab));
            go.transform.localPosition = transform.position + new Vector3(0, 0f, 0);

            SingleEnemy singleEnemy = go.AddComponent<SingleEnemy>();
            singleEnemy._EnemyBase = enemyBase;
            go.GetComponent<SingleEnemy>().blood =
                MathChange.GetChangeNumber(_levelBase.Enemy_Blood);
            // The timer is reset only when an enemy spawns. Once the quota is gone it keeps
            // growing, and Update calls this every frame, which then does nothing.
            _timeEnemy = 0;
            EnemyPos.Instance.enemy_list.Add(go);
        }
    }

    void OnTaBoom()
    {
        // Towers that still have enemies to spawn ignore the event.
        if (enemy_Number <= 0)
        {
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Effects/Dead_light"));
            go.transform.position = transform.position;
            
            Destroy(gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
        if (MyPlayerTuoLuo.Instance.isBattle && !MyPlayerTuoLuo.Instance.isDie)
        {
            if (enemy_Number > 0)
            {
                // The tower stops turning once its quota is spent.
                transform.LookAt(MyPlayerTuoLuo.Instance.player.transform.position);
            }
            _timeEnemy += Time.deltaTime;
            if (_timeEnemy > chubing_Time)
            {
                chubing_Time = Random.Range(0.5f, 1f);
                OnCreateEnemy();
            }
        }
    }

    void OnDisable()
    {
        AdsManager.Instance.OnDeleteEvents(DataEvents.Evt_Ta_Boom, OnTaBoom);
    }
}
