using UnityEngine;

/// <summary>
/// Inherit from this base class to create a singleton.
/// e.g. public class MyClassName : Singleton<MyClassName> {}
/// </summary>
public abstract class Singleton<T> : MonoBehaviour
    where T : Singleton<T>
{
    /// <summary>
    /// Each closed generic type has its own static, so Singleton&lt;A&gt; and Singleton&lt;B&gt;
    /// never share an instance.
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
                // First access may happen before Awake; FindObjectOfType returns null when no
                // active instance exists.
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

        // The first registered instance wins; later ones remove their entire GameObject.
        if (_instance != this)
        {
            Debug.LogWarning("Destroying this instance because I found another.");
            Destroy(gameObject);
        }
    }

    protected virtual void OnDestroy()
    {
        // Also runs on a destroyed duplicate, so the real instance's reference is cleared and the
        // next access searches again.
        _instance = null;
    }
}
