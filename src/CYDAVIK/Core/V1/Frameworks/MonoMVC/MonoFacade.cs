/*
 * Holds one shared facade that sends input commands to the current model and queues the model's
 * output commands on the current view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/*
	 -响应View输入，使Model做出响应变化
	 - Model通过处理InputCommand，会输出各种OutputCommand
	*/
	public class MonoFacade : MonoBehaviour
	{
		public SerializationType serializationType = SerializationType.JSON;
		
		public Model CurrentModel{ get; set; }
		
		public View CurrentView{ get; set; }
		
		public SceneController CurrentController{ get; set; }

		static MonoFacade m_instance = null;
		public static MonoFacade instance{ get { return m_instance; } }
		public static MonoFacade Create()
		{
			GameObject gobj = new GameObject("Facade");
			return gobj.AddComponent<MonoFacade>();
		}
		/// <summary>
		/// Each Awake overwrites the shared instance, so the last facade awakened wins.
		/// </summary>
		void Awake()
		{
			m_instance = this;
		}

		/// <summary>
		/// CurrentModel must be set first; with no view, the output list is discarded.
		/// </summary>
		public void EvaluateInputCommand(InputCommand command)
		{
			List<OutputCommand> list = CurrentModel.EvaluateInputCommand(command);
			if (CurrentView != null)
				CurrentView.AddCommandListToPlayQueue(list);
		}
	}
}
