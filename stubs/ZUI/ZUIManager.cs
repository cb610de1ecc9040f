// Stand-in for Zeta UI's ZUIManager (as the studio modified it): opens menus and popups, stacks open popups and goes back; Escape is left to the game.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZUIManager : MonoBehaviour
{
    public static ZUIManager Instance;

    static ZUIManager()
    {
        Host.StaticResets += () => Instance = null;
    }

    /// <summary>Whether the game lets Escape go back; the manager itself does not read the key.</summary>
    public bool EscIsBack = true;

    /// <summary>The scene's menus, in the order the scene lists them.</summary>
    public List<Menu> AllMenus = new List<Menu>();

    List<Popup> OpenPopups { get { return ZUIPopupStack.Instance.mAllStack[0]; } }

    /// <summary>The popup opened last among those still open, or null.</summary>
    public Popup CurActivePopup
    {
        get { return OpenPopups.Count == 0 ? null : OpenPopups[OpenPopups.Count - 1]; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        // The popups of a scene go with it.
        OpenPopups.Clear();
    }

    /// <summary>Puts the popup on top of the stack and calls its Open.</summary>
    public void OpenPopup(Popup popup)
    {
        OpenPopups.Remove(popup);
        OpenPopups.Add(popup);
        popup.Open();
    }

    /// <summary>Opens the popup whose object bears this name, shown or hidden, wherever it is in the scene.</summary>
    public void OpenPopup(string popupName)
    {
        Popup popup = Host.objects.Where(go => go && go.name == popupName)
            .Select(go => go.GetComponent<Popup>()).First(p => p != null);
        OpenPopup(popup);
    }

    /// <summary>Hides the popup and takes it off the stack, wherever it stands in it.</summary>
    public void ClosePopup(Popup popup)
    {
        OpenPopups.Remove(popup);
        popup.Close();
    }

    /// <summary>Closes the top popup; with none open, opens the shown menu's PreviousMenu, if it has one.</summary>
    public void Back()
    {
        if (CurActivePopup != null)
        {
            ClosePopup(CurActivePopup);
            return;
        }
        Menu current = AllMenus.FirstOrDefault(m => m.gameObject.activeSelf);
        if (current != null && current.PreviousMenu != null)
        {
            ShowMenu(current.PreviousMenu);
        }
    }

    /// <summary>Shows the menu whose object bears this name and hides the others.</summary>
    public void OpenMenu(string menuName)
    {
        ShowMenu(AllMenus.First(m => m.name == menuName));
    }

    void ShowMenu(Menu menu)
    {
        foreach (Menu other in AllMenus)
        {
            if (other != menu)
            {
                other.gameObject.SetActive(false);
            }
        }
        menu.gameObject.SetActive(true);
    }
}
