/*
 * Holds the player object and the battle flags that other scripts read. It builds a fresh
 * PlayerTuoLuo object from the stored spinner id, then scales the player down for battle or back
 * up for showing.
 */
using DG.Tweening;
using UnityEngine;

public class MyPlayerTuoLuo : MonoBehaviour
{

    public static MyPlayerTuoLuo Instance;
    public GameObject player;
    public PlayerTuoLuo PlayerTuoLuo;

    public bool isBattle;

    public int select_tuoluoid;

    public bool isDie;

    public float wudi_time;
    private void Awake()
    {
        // Instance is set in Awake so that PlayerTuoLuo can read select_tuoluoid from it in its
        // own Start.
        Instance = this;
    }

    void Start()
    {
         select_tuoluoid = PlayerPrefs.GetInt(DataCounts.Data_Select_TuoLuoId);
        OnCreatePlayer();
        isBattle = false;

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnCreatePlayer()
    {
        if (player!=null)
        {
            Destroy(player);
        }
        player=new GameObject("PlayerTuoLuo");
        player.tag = "Player";
        PlayerTuoLuo= player.AddComponent<PlayerTuoLuo>();
        player.transform.position= new Vector3(0,0,0);   
        player.transform.localScale=Vector3.one*5;
    }

    public void OnBattleState()
    {
        player.transform.DOScale(Vector3.one * 1.2f, 0.5f).OnComplete(delegate
        {
            // isBattle turns true only after the 0.5 s scale finishes, so towers and movement stay
            // idle during the shrink.
            isBattle = true;
        });
    }

    public void OnShowState()
    {
        player.transform.DOScale(Vector3.one * 5, 0.5f).OnComplete(delegate { });
        player.transform.DOMove(new Vector3(0, 0, 0), 0.5f).OnComplete(delegate { });
    }
}
