namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;

    // Command for swap hand, not available now
    public class SwapHandIC : InputCommand
    {
        public SwapHandIC()
        { }

        public SwapHandIC(bool isLeftHand)
        {
            this.isLeftHand = isLeftHand;
        }

        public bool isLeftHand { get; set; }

        // no UnExecute: kept out of the undo history
        public override bool IsCommandForHistory()
        {
            return false;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            return new List<OutputCommand>
            {
                new SwapHandOC(this.isLeftHand)
            };
        }
    }
}
