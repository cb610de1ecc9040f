using UnityEngine;

/// <summary>
/// One chapter of the chapter select menu: its levels.
/// </summary>
public class ItemChapter : MonoBehaviour
{
    public UISelectLevel[] uiSelectLevels;
}
