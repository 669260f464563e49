using UnityEngine;

/// <summary>
/// Keeps the first instance of T as Instance; a later duplicate destroys its own object.
/// </summary>
public class BaseGenericSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
            UniqueAwake();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    protected virtual void UniqueAwake()
    {
    }

    protected void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
