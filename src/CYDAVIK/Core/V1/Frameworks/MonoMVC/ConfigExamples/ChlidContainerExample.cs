/*
 * Serializable container whose entries are ChlidElementExample objects.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
	public class ChlidContainerExample : SerializableContainer<ChlidElementExample> {}

}
