using UnityEngine;

/// <summary>
/// Persists across scenes and calls Messenger.Cleanup whenever this component is disabled.
/// </summary>
public sealed class MessengerHelper : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void OnDisable()
    {
        Messenger.Cleanup();
    }
}
