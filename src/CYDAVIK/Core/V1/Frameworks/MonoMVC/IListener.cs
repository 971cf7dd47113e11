/*
 * Marks a component under the View that receives output commands; OutputCommand looks only at
 * components that carry it.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public interface IListener
    {
    }
}
