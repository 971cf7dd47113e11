/*
 * Serializable container of user answers; it adds no members.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class UserAnswerContainer : SerializableContainer<UserAnswer>
    {
    }
}
