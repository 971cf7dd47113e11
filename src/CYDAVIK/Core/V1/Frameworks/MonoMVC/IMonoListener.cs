/*
 * A listener for one output command type. OutputCommand calls HandleOC (the interface's only
 * method) with each played command of exactly type T; the returned seconds hold the next tick back.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public interface IMonoListener<T> : IListener
    {
        float HandleOC(T command);
    }
}
