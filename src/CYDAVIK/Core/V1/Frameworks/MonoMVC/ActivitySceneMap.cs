/*
 * Describes which scene and document to open for an activity. GetActivitySceneInfoByUrlAndType
 * builds an ActivitySceneInfo from a URL and an activity type: the document name comes from the
 * URL's last '=' segment and the scene name comes from the type.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	//Структура содержит имя нобходимой сцены и уровень сложности одгандав с которого необходимо начинать.
	public class ActivitySceneInfo : SerializableObject
	{
		public string sceneName { get; set; }
		public string documentName { get; set; }
		public int startLevelDicicfulty {get; set;}
	}
	
	public partial class ActivitySceneInfoContainer: SerializableContainer<ActivitySceneInfo>
	{
		// Словарь типа и соответсвтующее ему имя сцены
		private static Dictionary<string,string> sceneNameMap = new Dictionary<string, string>();

		public static ActivitySceneInfo GetActivitySceneInfoByUrlAndType ( string url, string type ) {
			
			ActivitySceneInfo sceneInfo = new ActivitySceneInfo();
			// Example: "page?id=42" splits into "page?id" and "42", giving documentName "doc_42";
			// a URL without '=' uses the whole string as the id.
			string[] urlParts = url.Split('=');
			string id = urlParts[urlParts.Length - 1];
			sceneInfo.documentName = "doc_"+id;
			sceneInfo.sceneName = GetSceneNameByType(type);
			sceneInfo.startLevelDicicfulty = GetStartLevelDicicfultyForCurrentActivityAndUser(sceneInfo);
			return sceneInfo;
		}
		
		/// <summary>
		/// Gets start level index from configuration file.
		/// </summary>
		/// <returns>The level index.</returns>
		private static int GetStartLevelDicicfultyForCurrentActivityAndUser(ActivitySceneInfo activitySceneInfo) {
			return 0;
		}
		/// <summary>
		/// Инициализирует  имен сцен доступных для зашрузки.
		/// </summary>
		private static void InitSceneMap() {
			sceneNameMap.Add("dottodot","DotToDotDrawingExampleScene");
			sceneNameMap.Add("drawing","DrawingExampleScene");
			sceneNameMap.Add("navigation","DotToDotDrawingExampleScene");
			sceneNameMap.Add("paintby","PaintByExampleScene");
			sceneNameMap.Add("questions","QuestionCardExampleScene");
		}
	}
}
