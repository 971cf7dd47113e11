/*
 * The text format the Loader and Saver use for documents (Facade.serializationType).
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public enum SerializationType
    {
        JSON,
        XML
    }
}
