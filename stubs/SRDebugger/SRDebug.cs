// Stand-in for SRDebugger: SRDebug.Instance, the debug service whose panel the game opens; nothing is drawn, the service records that the panel was asked for.
using UnityEngine;

public static class SRDebug
{
    static SRDebugger.Services.DebugService instance;

    static SRDebug()
    {
        Host.StaticResets += () => instance = null;
    }

    public static SRDebugger.Services.DebugService Instance
    {
        get
        {
            if (instance == null) instance = new SRDebugger.Services.DebugService();
            return instance;
        }
    }
}

namespace SRDebugger.Services
{
    public class DebugService
    {
        public bool IsDebugPanelVisible { get; private set; }

        public void ShowDebugPanel(bool requireEntryCode = true)
        {
            IsDebugPanelVisible = true;
        }
    }
}
