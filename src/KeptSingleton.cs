using UnityEngine;

/// <summary>
/// A manager made in the splash scene and kept across scenes: the first one is Instance, and any
/// later copy removes itself.
/// </summary>
public abstract class KeptSingleton<T> : MonoBehaviour where T : KeptSingleton<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
