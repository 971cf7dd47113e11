/*
 * Asks listeners to close message windows, optionally naming one window to leave open; SceneLoader
 * sends the plain form on every navigation.
 */
using CYDAVIK.Core.Synapse.V1;

public class HideAllMessageWindowsSC : SynapseCommand
{
    public HideAllMessageWindowsSC() { }

    public HideAllMessageWindowsSC(Window exceptThisWindow)
    {
        this.exceptThisWindow = exceptThisWindow;
    }

    public Window exceptThisWindow { get; set; }
}
