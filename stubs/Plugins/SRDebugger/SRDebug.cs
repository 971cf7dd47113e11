// Stand-in for the SRDebugger plug-in (not its code): the debug panel is never shown; SRDebug.Instance takes
// the calls the project's SROptions makes. SROptions itself is the project's own file in src/.
public delegate void SROptionsPropertyChanged(object sender, string propertyName);

public static class SRDebug
{
    public static readonly SRDebugger.DebugService Instance = new SRDebugger.DebugService();
}

namespace SRDebugger
{
    public class DebugService
    {
        public void HideDebugPanel() { }
    }
}
