/*
 * Sample enum property of ConfigExampleModel; the Loader and Saver keep it by name.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
	public enum EnumDataTypeExample
	{
		first,
		second,
		third
	}
}
