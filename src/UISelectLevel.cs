using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of a chapter in the chapter select menu.
/// </summary>
public class UISelectLevel : MonoBehaviour
{
    public Button btnSelectLevel;
}
