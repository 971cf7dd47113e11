/*
 * Where a command stands: not run yet, run (Invoke), or taken back (UnInvoke).
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public enum CommandState
    {
        NONE,
        EXECUTED,
        UNEXECUTED
    }
}
