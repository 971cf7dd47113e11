/*
 * The device's back key (or the web page's back action) was pressed; WindowsManager closes its top
 * popup.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class NativeBackButtonPressedSC : SynapseCommand
    {
    }
}
