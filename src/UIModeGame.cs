using UnityEngine;

/// <summary>
/// The panel of the "UI-GameMode" popup: it shows one game mode (Bombarding or Protect) at a time.
/// </summary>
public class UIModeGame : MonoBehaviour
{
    public enum GameModeKind
    {
        Bombarding,
        Protect
    }

    /// <summary>
    /// The page of each mode, in GameModeKind order.
    /// </summary>
    public GameObject[] panelModes;

    /// <summary>
    /// The dimmed backdrop behind the panel; whoever opens the panel over another screen turns it on.
    /// </summary>
    public RectTransform overlayPopup;

    /// <summary>
    /// Shows the page of mode and hides the other.
    /// </summary>
    public void SetupUIGameMode(GameModeKind mode)
    {
        for (int i = 0; i < panelModes.Length; i++)
        {
            panelModes[i].SetActive(i == (int)mode);
        }
    }
}
