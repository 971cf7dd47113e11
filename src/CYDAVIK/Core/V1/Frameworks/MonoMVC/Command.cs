/*
 * Base for input and output commands. It holds the CommandState that InputCommand.Invoke and
 * UnInvoke set.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    //------------------------------------------------------------------Command
    public class Command : SerializableObject     
    {
        public Command()
        {}

        public CommandState state { get; set; }
    }
}
