using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Waits 0.5 s after Awake, then loads the scene at build index 1.
/// </summary>
public class EnterGame : MonoBehaviour
{
    private void Awake()
    {
        Invoke("OnEnter", 0.5f);
    }

    void OnEnter()
    {
        SceneManager.LoadScene(1);
    }
}
