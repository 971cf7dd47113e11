namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using UnityEngine;

    // Clear queue with outputcommands
    // Post-Initializion: No
    // Deserialization: No
    // Clear: No
    public class ResetCommandQueueOC : OutputCommand
    {
        public override string ToString()
        {
            return "com " + this.GetType().Name + " time=" + Time.time;
        }

        protected override float Execute(View view)
        {
            return 0.0f;
        }
    }
}
