using UnityEngine;

/// <summary>
/// Awake loads game data. Start then creates the GameManager prefab from Resources only if no
/// instance exists yet, which avoids duplicates.
/// </summary>
public class StartGame : MonoBehaviour
{

    void Awake()
    {
        DataManager.OnInitData();
    }


    void Start()
    {
        OnWaitGame();

    }

    private void OnWaitGame()
    {
        if (GameManager.Instance == null)
        {
            GameObject go = Resources.Load<GameObject>("GameManager");
            Instantiate(go);
        }
      
    }
}
