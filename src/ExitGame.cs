using UnityEngine;

/// <summary>
/// Quits the app when Escape is pressed twice within 0.5 s. The object persists across scenes, so
/// this works everywhere.
/// </summary>
public class ExitGame : MonoBehaviour
{
    private bool fading;
    private float startFadingTimep;
    private float time_f;
    private void Start()
    {
        time_f = 0;
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Zero means no pending first press; the first press opens the window, and a second
            // press while it is open quits.
            if (startFadingTimep == 0f)
            {
                startFadingTimep = Time.time;
                fading = true;
            }
            else
            {
               
                    Debug.Log("退出游戏");
                    Application.Quit();
                
            }
        }
        if (fading)
        {
            time_f += Time.deltaTime;
            // When the window expires, all state resets, so the next press counts as a first press
            // again.
            if (time_f > 0.5f)
            {
                startFadingTimep = 0;
                time_f = 0;
                fading = false;
            }
        }
    }
}
