/*
 * Base scene controller that registers itself as the facade's current controller in Awake and, in
 * Start, runs the input commands that create a new model and then a new document, in that order.
 * It listens for the start and end activity output commands and only logs them.
 * OnLastVisualEffectPlayed reports to the facade that the last command pack has been shown.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	// Базовый контроллер для сценок

	public class SceneController : MonoBehaviour, IMonoListener<StartActivityOC>, IMonoListener<EndActivityOC> {
		
		// Use this for initialization
		private void Awake () {
			Init();
		}

		public virtual void Init() {
			Facade.instance.currentController = this;
		}

		private void Start(){
			Facade.instance.Run( new CreateNewModelIC() );
			Facade.instance.Run( new CreateNewDocumentIC() );
		}
		// Срабатывает когда сцена дошла до последней комманды серии 
		// и она была отвизуализированна
		// На этом событии может произойти загрузка следующей сцении
		public virtual void OnLastVisualEffectPlayed() {
			Facade.instance.Run( new LastCommandPackAlreadyVisualized());
		}

		public virtual float HandleOC (StartActivityOC command)
		{
			Debug.Log ("Start activity command invoked");
			return 0;
		}

		public virtual float HandleOC (EndActivityOC command)
		{
			Debug.Log ("End activity command invoked");
			return 0;
		}
	}
}
