/*
 * An object that writes itself to JSON and reads itself back by hand (ConfigBase), instead of
 * through the reflective Loader and Saver.
 */
namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public interface ISerializableExplicitly
    {
        LitJson.JsonData JsonExport();

        void JsonImport(LitJson.JsonData aJsonData);
    }
}
