#define DEBUG

using UnityEngine;

namespace CYDAVIK.Logging.V1
{
	/// <summary>
	/// Log event reporter.
	/// Use case: These are components accessible by direct event handling (e.g. ecosystem res handler)
	///           or indirect (e.g. delegate of a component that uses that component)
	//            to report various details of that event, which can be captured by loggers later.
	/// </summary>
	public abstract class LogEventReporter<T, U> : MonoBehaviour where T : MonoBehaviour where U : LogEventPayload
	{
        protected LogEventReporter()
		{
		}

		private static T m_instance;
		public static T instance
		{
			get
			{
				if(m_instance == null)
				{
					m_instance = GameObject.FindObjectOfType(typeof(T)) as T;
				}
				return m_instance;
			}
		}

        /// <summary>
        /// Reports the log event with provided payload presumably.
        /// </summary>
        /// <param name="payload">Payload.</param>
        public abstract void Report(U payload);

	}
}
