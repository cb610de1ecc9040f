/*
 * Keeps the first instance across scene loads and destroys the GameObject of any later duplicate
 * in Awake.
 */
using UnityEngine;

public class DonotDestroyOnLoad : MonoBehaviour
{

    public static DonotDestroyOnLoad instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
