using UnityEngine;

/// <summary>
/// Gives the one live component of type T in the scene; the lookup is kept until that object is
/// destroyed, then found again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
