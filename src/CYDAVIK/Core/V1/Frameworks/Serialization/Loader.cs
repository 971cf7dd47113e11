/*
 * Loads serialized model objects and prepares type conversion. The constructor picks a JSON or XML
 * loading strategy from Facade.serializationType and registers value converters with
 * CustomTypeDescriptor and UI converters with CustomUITypeDescriptor. Every load call and the name
 * properties forward to that strategy. The strategy is fixed when the single instance is built, so
 * changing serializationType later does not switch it.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples;
namespace CYDAVIK.Core.V1.Frameworks.Serialization{
	public class Loader{

        /// <summary>
        /// Starts at 1 and GetNextInstanceId pre-increments it, so the first id handed out is 2;
        /// creating Saver.instance consumes one id.
        /// </summary>
        private static int lastInstanceId = 1;

		private LoadingStrategy loadingStrategy;
		public Loader()
		{

            if (MonoMVC.Facade.serializationType == MonoMVC.SerializationType.JSON)
            {
                loadingStrategy = new JSONLoadingStrategy();
            }
            else 
            {
                loadingStrategy = new XMLLoadingStrategy();
            }

			
            // Registrations run on every construction; going through instance keeps that to one
            // run.
            CustomTypeDescriptor.Register<byte[], ByteArrayConverter>();

            CustomTypeDescriptor.Register<UnityEngine.Color, ColorConverter>();

            CustomTypeDescriptor.Register<UnityEngine.Font, FontConverter>();
            

            CustomTypeDescriptor.Register<List<UnityEngine.Color>, ListColorConverter>();

            CustomTypeDescriptor.Register<Rectangle, RectangleConverter>();

            CustomTypeDescriptor.Register<List<Rectangle>, ListRectangleConverter>();

 			CustomTypeDescriptor.Register<UnityEngine.Rect, RectConverter>();

            CustomTypeDescriptor.Register<List<UnityEngine.Rect>, ListRectConverter>();

            CustomTypeDescriptor.Register<Point, PointConverter>();

            CustomTypeDescriptor.Register<List<Point>, ListPointConverter>();

			CustomTypeDescriptor.Register<Dictionary<int, int>, DictionarytConverter>();

			CustomTypeDescriptor.Register<UnityEngine.Vector2, Vector2Converter>();

            CustomTypeDescriptor.Register<List<UnityEngine.Vector2>, ListVector2Converter>();

			CustomTypeDescriptor.Register<UnityEngine.Vector3, Vector3Converter>();

            CustomTypeDescriptor.Register<List<UnityEngine.Vector3>, ListVector3Converter>();

			CustomTypeDescriptor.Register<List<int>, ListIntConverter>();

			CustomTypeDescriptor.Register<List<string>, ListStringConverter>();

            CustomTypeDescriptor.Register<List<float>, ListFloatConverter>();

            CustomTypeDescriptor.Register<List<List<int>>, ListListIntConverter>();

            CustomTypeDescriptor.Register<List<List<float>>, ListListFloatConverter>();

            CustomTypeDescriptor.Register<List<List<List<int>>>, ListListListIntConverter>();

			CustomTypeDescriptor.Register<SipmpleElementExample, SipmpleElementExampleConverter>();

			CustomTypeDescriptor.Register<List<SipmpleElementExample>, ListSimpleElementExampleConverter>();


			//UI Converters
			CustomUITypeDescriptor.Register<bool, BoolUITypeConverter>();

			CustomUITypeDescriptor.Register<string, StringUITypeConverter>();

			CustomUITypeDescriptor.Register<int, IntUITypeConverter>();

			// int is registered twice: the unkeyed entry is the default converter, and the
			// "slider" key selects the slider variant.
			CustomUITypeDescriptor.Register<int, IntUITypeConverterSlider>("slider");

			CustomUITypeDescriptor.Register<UnityEngine.Texture2D, Texture2DUITypeConverter>();

			CustomUITypeDescriptor.Register<List<UnityEngine.Texture2D>, ListTexture2DUITypeConverter>();
		}

		
		// Synh singleton
		private static Loader m_instance;
		public static Loader instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new Loader();
				}
				return m_instance;
			}
		}

        public int GetNextInstanceId()
        {
            return ++lastInstanceId;
        }

		/// <summary>
		/// Failures are reported through errorMessage; recomendedType is passed unchanged to the
		/// strategy as the type hint.
		/// </summary>
		public MonoMVC.SerializableObject LoadObjectInFolder(MonoMVC.DocumentFolderType documentFolderType,string modelName,string subFolderName,string documentName,ref string errorMessage, Type recomendedType = null)
		{

            
			return loadingStrategy.LoadObjectInFolder(documentFolderType, modelName,subFolderName,documentName,ref errorMessage, recomendedType);


		}

		public MonoMVC.SerializableObject LoadObjectFromString(string fileContent, Type recomendedType = null)
		{
			
			return loadingStrategy.LoadByFileContent(fileContent, recomendedType);

		}

		/// <summary>
		/// The "as" cast yields null when the loaded object is not of the requested type.
		/// </summary>
		public RecomendedType LoadObjectFromString<RecomendedType>(string fileContent) where RecomendedType : MonoMVC.SerializableObject
		{
			return loadingStrategy.LoadByFileContent(fileContent, typeof(RecomendedType)) as RecomendedType;

		}

		public virtual void SetPropertyFromString(object data, PropertyInfo propertyInfo, string valueStr)
		{
			loadingStrategy.SetPropertyFromString(data, propertyInfo, valueStr);
		}

		/// <summary>
		/// These properties read straight from the strategy, so they reflect whatever it holds at
		/// the moment of the call.
		/// </summary>
		public string modelName 
		{
			get 
			{
				return loadingStrategy.modelName; 
			}
		}


		public string subFolderName 
		{
			get 
			{
				return loadingStrategy.subFolderName; }
		}

		public string documentName 
		{
			get 
			{
				return loadingStrategy.documentName; }
		}

	}

}
