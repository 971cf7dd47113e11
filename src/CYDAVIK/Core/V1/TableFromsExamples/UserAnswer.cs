/*
 * One serializable user answer: selection, string, integer and boolean inputs, and a no-response
 * flag.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class UserAnswer : SerializableObject
    {
        public bool isSelected { get; set; }

        public string stringUserInput { get; set; }

        public int intUserInput { get; set; }
        
        public bool boolUserInput { get; set; }

        public bool isNoResponse { get; set; }

    }
}
