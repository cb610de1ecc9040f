// Stand-in for Zeta UI's Menu: a full-screen page, one shown at a time; Back returns to its PreviousMenu, set in the scene.
using UnityEngine;

public class Menu : MonoBehaviour
{
    /// <summary>The menu Back opens from this one; none means Back stays here.</summary>
    public Menu PreviousMenu;
}
