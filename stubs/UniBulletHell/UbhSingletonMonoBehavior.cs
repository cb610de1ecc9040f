// Stand-in for Uni Bullet Hell's UbhSingletonMonoBehavior: instance finds the one in the scene or makes one.
using UnityEngine;

public abstract class UbhSingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
    static T m_instance;

    public static T instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<T>();
                if (m_instance == null) m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return m_instance;
        }
    }
}
