// Stand-in for Zeta UI's Popup (as the studio modified it): a window shown over the menus; a popup may override Awake and Open.
using UnityEngine;

public class Popup : MonoBehaviour
{
    /// <summary>Runs when the popup's object first becomes active; the base does nothing.</summary>
    public virtual void Awake()
    {
    }

    /// <summary>Shows the popup: its object becomes active, which on the first show runs Awake and then OnEnable.</summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>Hides the popup.</summary>
    internal void Close()
    {
        gameObject.SetActive(false);
    }
}
