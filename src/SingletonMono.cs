using UnityEngine;

/// <summary>
/// Made on first use on a new GameObject of its own; a destroyed instance compares equal to null and
/// is made again.
/// </summary>
public class SingletonMono<T> : MonoEnhanced where T : MonoEnhanced
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
