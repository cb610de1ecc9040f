// Stand-in for the studio's ZUIPopupStack: the popups open now, per layer, the last opened at the end; ZUIManager keeps it.
using System.Collections.Generic;
using UnityEngine;

public class ZUIPopupStack
{
    static ZUIPopupStack instance;

    static ZUIPopupStack()
    {
        Host.StaticResets += () => instance = null;
    }

    public static ZUIPopupStack Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ZUIPopupStack();
            }
            return instance;
        }
    }

    /// <summary>The open popups of each layer; every popup here opens on layer 0.</summary>
    public readonly List<List<Popup>> mAllStack = new List<List<Popup>> { new List<Popup>() };
}
