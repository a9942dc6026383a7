using Sirenix.OdinInspector;
using UnityEngine;
/// <summary>
/// Inherit from this base class to create a singleton.
/// e.g. public class MyClassName : Singleton<MyClassName> {}
/// </summary>
public abstract class SerializedSingleton<T> : SerializedMonoBehaviour
    where T : SerializedSingleton<T>
{
    /// <summary>
    /// Shared per closed generic type, so each T gets its own slot; cleared in OnDestroy so a later
    /// lookup can find a replacement.
    /// </summary>
    private static T _instance;

    /// <summary>
    /// Access singleton instance through this propriety.
    /// </summary>
    public static T Instance
    {
        get
        {
            // Instance required for the first time, we look for it
            if (_instance == null)
            {
                // Lazy lookup lets callers reach the instance before its Awake has run; returns
                // null if none exists in the scene.
                _instance = FindObjectOfType<T>();
            }

            return _instance;
        }
    }
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }

        if (_instance == null)
        {
            _instance = FindObjectOfType<T>();
        }

        // Any second copy destroys its whole GameObject, not just this component, so keep
        // singletons on their own objects.
        if (_instance != this)
        {
            Debug.LogWarning("Destroying this instance because I found another.");
            Destroy(gameObject);
        }
    }

    protected virtual void OnDestroy()
    {
        // Runs for the destroyed duplicate too, which also clears the reference held by the
        // surviving instance.
        _instance = null;
    }
}
