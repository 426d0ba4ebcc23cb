/*
 * Places enemy towers for the current level on child transforms of this object and tracks what
 * they spawn. Start collects the children as candidate slots. OnCreteEnemyBoss computes the
 * level's total enemy count, clears the previous battle and picks a distinct slot index for each
 * tower. It then instantiates a tower prefab with an EnemyTa component at each slot. random_obj
 * holds the towers and enemy_list holds the enemies that EnemyTa adds, so OnCleanData can destroy
 * both.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyPos : MonoBehaviour
{

    public static EnemyPos Instance;
    public List<GameObject> List_pos = new List<GameObject>();

    /// <summary>
    /// Slot indices into List_pos, used for levels 3 and below; each must be less than the child
    /// count.
    /// </summary>
    public List<int> level_smallPos = new List<int>();

    /// <summary>
    /// Chosen slot index per tower; -1 marks a tower whose slot is not yet picked.
    /// </summary>
    public List<int> pos = new List<int>();
    public int enemy_total_number;
    public int reward_gold;

    public List<GameObject> random_obj = new List<GameObject>();
    void Start ()
    {
        Instance = this;
        for (int i = 0; i < transform.childCount; i++)
        {
            List_pos.Add(transform.GetChild(i).gameObject);
        }

        level_smallPos.Add(19);
        level_smallPos.Add(5);
        level_smallPos.Add(18);
        level_smallPos.Add(9);
        level_smallPos.Add(3);
        level_smallPos.Add(7);
        
        
    }

    void OnGetTotalBing()
    {
        reward_gold=0;
        LevelBase levelBase = DataManager.cfg_LevelBase[GameManager.Instance.game_level];
        // Each tower spawns Enemy_Number enemies, and the Enemy4 share is weighted by 4. With
        // Enemy_Number 10, Enemy4 0.2 and Tower_Number 3, this is 10*3 + 2*4*3 = 54.
        enemy_total_number =levelBase.Enemy_Number*levelBase.Tower_Number+(int)(levelBase.Enemy_Number*levelBase.Enemy4)*4*levelBase.Tower_Number;
        Debug.Log("<color=red>总兵数量=</color>" + enemy_total_number);
        

       
    }

    public void OnCleanData()
    {
        // Nothing is cleared while no tower exists, so enemy_list and pos are only emptied
        // together with the towers.
        if (random_obj.Count != 0)
        {
            for (int i = 0; i < random_obj.Count; i++)
            {
                Destroy(random_obj[i]);
            }

            for (int i = 0; i < enemy_list.Count; i++)
            {
                Destroy(enemy_list[i]);
                
            }
            enemy_list.Clear();
            pos.Clear();
            random_obj.Clear();
        }
    }

    public List<GameObject> enemy_list=new List<GameObject>();
    public void OnCreteEnemyBoss()
    {
        OnGetTotalBing();
        OnCleanData();
        LevelBase levelBase = DataManager.cfg_LevelBase[GameManager.Instance.game_level];
        
        for (int i = 0; i < levelBase.Tower_Number; i++)
        {
            pos.Add(-1);
            
        
           
        }
        

        // Above level 3 any child slot may be picked; otherwise only slots from level_smallPos are
        // used. Each tower takes a slot that no other tower holds, so Tower_Number must not exceed
        // the slots to pick from.
        if (GameManager.Instance.game_level > 3)
        {
            
            for (int i = 0; i < levelBase.Tower_Number; i++)
                while (pos[i] == -1)
                {
                    int ws = UnityEngine.Random.Range(0, List_pos.Count);
                    if (!pos.Contains(ws))
                    {
                        pos[i] = ws;
                    }

                }
        }
        else
        
        
        {
            for (int i = 0; i < levelBase.Tower_Number; i++)
                while (pos[i] == -1)
                {
                    int ws = level_smallPos[UnityEngine.Random.Range(0,level_smallPos.Count)];
                    if (!pos.Contains(ws))
                    {
                        pos[i] = ws;
                    }

                }
        }

        for (int i = 0; i < pos.Count; i++)
        {
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/Ta"));
            // Towers sit 1.3 units below their slot.
            go.transform.position = List_pos[pos[i]].transform.position+new Vector3(0,-1.3f,0);
            go.transform.localScale = Vector3.one * 0.6f;
            go.AddComponent<EnemyTa>();
            random_obj.Add(go);
        }
    }
}
