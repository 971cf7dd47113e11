/*
 * Output command that carries a title and message for the view. Its Execute here does nothing and
 * returns 0.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    // Show message
    // Post-Initializion: No
    // Deserialization: No
    // Clear: No
    public class ShowMessageOC : OutputCommand
    {
        public ShowMessageOC()
        { }

        /// <summary>
        /// tick is passed to the OutputCommand base and defaults to 0.
        /// </summary>
        public ShowMessageOC(string title, string message, int tick = 0)
            : base(tick)
        {
            this.title = title;
            this.message = message;
        }

        public string title { get; set; }

        public string message { get; set; }

        /// <summary>
        /// Produces, for example, "ShowMessageOC:Notify,Save file OK!...".
        /// </summary>
        public override string ToString()
        {
            return this.GetType().Name + ":" + title + "," + message;
        }

        protected override float Execute(View view)
        {
            return 0.0f;
        }
    }
}
