/*
 * Output command carrying the chosen hand from SwapHandIC. Its Execute does nothing and returns 0.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    // Swap hand
    // Post-Initializion: No
    // Deserialization: No
    // Clear: No
    public class SwapHandOC : OutputCommand
    {
        public SwapHandOC()
        { }

        public SwapHandOC(bool isLeftHand)
        {
            this.isLeftHand = isLeftHand;
        }

        public bool isLeftHand { get; set; }

        protected override float Execute(View view)
        {
            return 0.0f;
        }
    }
}
