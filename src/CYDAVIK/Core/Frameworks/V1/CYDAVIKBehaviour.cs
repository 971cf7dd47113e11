/*
 * Base MonoBehaviour that routes Unity's Awake and Start into the overridable OnAwake and OnStart
 * hooks. Each hook runs inside a try, so an exception is logged instead of leaving the Unity
 * callback. Every logging wrapper tests one bit of the logLevel mask before forwarding to the
 * static Logger, which writes both to the Unity console and to a file. logLevel is reset in Awake,
 * so a value set earlier is lost, and a subclass that wants a narrower level should set it in
 * OnAwake or later. The coroutine helpers hand the routine to the extension methods, which wrap it
 * in an CYDAVIKCoroutine started on this behaviour.
 */
using System;
using System.Diagnostics;
using UnityEngine;


namespace CYDAVIK.Core.Frameworks.V1
{
    /// <summary>
    /// CYDAVIK's implementation of the Unity's MonoBehaviour class.
    /// All CYDAVIK specific classes that derive from MonoBehaviour should now derive from this class.
    /// Automatically abstracts Logger so it can be toggled per classes globally and per log type.
    /// Currently there is: Info, Warning, Exception, Error
    /// NOTE: Please always use the Log methods from the base class as these are provided as a means of 
    /// allowing multiple log destinations (such as console, file etc...) and *MAKE SURE* these are kept consistent
    /// across the application.
    /// 
    /// Additionally to handle all your logging needs please use the wrapper functions and provided /enum <see cref="LogType"/> to
    /// set the log visibility levels.
    /// 
    /// The template methods OnAwake and OnStart can be overridden by each sub-class.
    /// 
    /// When sub-classing remember to call base.OnAwake or base.OnStart in the overridden function.
    /// </summary>
    public class CYDAVIKBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Gets or sets the log level.
        /// </summary>
        /// <value>The log level.</value>
        public LogType logLevel { get; set; }

        /// <summary>
        /// This method is called first by Unity to Awake (prepare) an object, sets logLevel to LogType.All and tries to 
        /// call OnAwake in a Try catch block.
        /// </summary>
        protected void Awake( )
        {
            // Assigned before OnAwake runs, so an override sees the default and can narrow it; any
            // value assigned before Awake is overwritten here.
            logLevel = LogType.All;
            try
            {
                // A throwing override is caught here and does not escape Awake; state it meant to
                // set up may be left partly initialised.
                this.OnAwake( );
            }
            catch (Exception exception)
            {
                // The exception reaches the log only when logLevel has the Exception bit;
                // otherwise it is swallowed with no trace.
                this.LogException( exception );
            }
        }

        /// <summary>
        /// The Unity Start() method is called by the Unity when Start should occur but tries to
        /// call OnStart in a Try catch block.
        /// </summary>
        protected void Start()
        {
            try
            {
                // Same guard as Awake: an exception from OnStart is routed to LogException and
                // stops here.
                this.OnStart( );
            }
            catch( Exception exception )
            {
                this.LogException( exception );
            }
        }

        /// <summary>
        /// This template method is called from Unity as part of the wake up event and so should be overridden
        /// by all classes for the class specific object initialisation logic.
        /// </summary>
        protected virtual void OnAwake() { }

        /// <summary>
        /// This tmplate method is called from Unity as part of the start event and so should be overridden
        /// by all classes for the class specific object start logic.
        /// </summary>
        protected virtual void OnStart() { }

        /// <summary>
        /// Simple wrapper for logging a debug message
        /// </summary>
        /// <param name="log">The debug message</param>
        [DebuggerStepThrough]
        protected void Log( object log )
        {
            // Bit test: the message passes only when the Info bit is set in logLevel, whatever
            // other bits are set with it.
            if ( (this.logLevel & LogType.Info) == LogType.Info )
            {
                // A null object is turned into the text "null", so Logger always receives a string
                // from this overload.
                Logger.Log( log != null ? log.ToString() : "null" );
            }
        }

        /// <summary>
        /// Simple wrapper for logging a debug message
        /// </summary>
        /// <param name="log">The debug message</param>
        [DebuggerStepThrough]
        protected void Log( string log  )
        {
            // Unlike the object overload, this one passes a null string straight through to
            // Logger.
            if ( (this.logLevel & LogType.Info) == LogType.Info )
            {
                Logger.Log( log );
            }
        }

        /// <summary>
        /// Formatted debug message to be displayed only if logType is correctly set
        /// </summary>
        /// <param name="formattedString"> The .Net formatted string</param>
        /// <param name="args">Args to format with</param>
        [DebuggerStepThrough]
        protected void Log( string formattedString, params object[] args )
        {
            if ((this.logLevel & LogType.Info) == LogType.Info)
            {
                // The args are formatted inside Logger, so a format string that refers to more
                // args than are given fails there, not here.
                Logger.Log( formattedString, args );
            }
        }

        /// <summary>
        /// Simple debug to only be displayed if logType is correctly set.
        /// </summary>
        /// <param name="warning"></param>
        [DebuggerStepThrough]
        protected void LogWarning( string warning )
        {
            // Warnings are filtered by their own bit, independent of Info, so warnings can stay on
            // while info messages are off.
            if ( (this.logLevel & LogType.Warning) == LogType.Warning )
            {
                Logger.LogWarning( warning );
            }
        }

        /// <summary>
        /// Formatted debug to only be displayed if logType is correctly set
        /// </summary>
        /// <param name="warningFormatted">The args to format with</param>
        /// <param name="args"></param>
        [DebuggerStepThrough]
        protected void LogWarning( string warningFormatted, params object[] args)
        {
            if ( (this.logLevel & LogType.Warning) == LogType.Warning )
            {
                Logger.LogWarning( warningFormatted, args );
            }
        }

        /// <summary>
        /// Logs an error without additional stuffings
        /// </summary>
        /// <param name="error">The error to display</param>
        [DebuggerStepThrough]
        protected void LogError( string error )
        {
            // Error has its own bit, separate from Exception, so plain errors and caught
            // exceptions can be turned on or off independently.
            if ( (this.logLevel & LogType.Error) == LogType.Error )
            {
                Logger.LogError( error );
            }
        }

        /// <summary>
        /// Conditonal Debug.LogError to display 
        /// </summary>
        /// <param name="errorFormmatted">The format string</param>
        /// <param name="args">The args to format with</param>
        [DebuggerStepThrough]
        protected void LogError( string errorFormmatted, params object[] args)
        {
            if ( (this.logLevel & LogType.Error) == LogType.Error )
            {
               Logger.LogError( errorFormmatted, args );
            }
        }

        /// <summary>
        /// Conditional exception debug message
        /// </summary>
        /// <param name="exception">The exception to display</param>
        [DebuggerStepThrough]
        protected void LogException(Exception exception)
        {
            // This test also decides whether exceptions caught by Awake and Start are reported at
            // all.
            if( (this.logLevel & LogType.Exception ) == LogType.Exception )
            {
                Logger.LogException( exception);
            }
        }

        #region Coroutines

        /// <summary>
        /// Starts an CYDAVIK Coroutine
        /// You can pass this to other methods that can detect if the coroutine is running/complete
        /// and retrieve the return value of the coroutine. 
        /// </summary>
        /// <typeparam name="T">The return type</typeparam>
        /// <param name="coroutine">The coroutine to run</param>
        /// <returns>Typed CYDAVIKCoroutine</returns>
        protected CYDAVIKCoroutine<T> StartCYDAVIKCoroutine<T>( System.Collections.IEnumerator coroutine )
        {
            // The extension method starts the wrapper through this behaviour's StartCoroutine, so
            // the routine's lifetime is tied to this component.
            return this.CYDAVIKStartCoroutine<T>( coroutine );
        }

        /// <summary>
        /// Starts an CYDAVIK Coroutine.
        /// </summary>
        /// <param name="coroutine">The coroutine to run</param>
        /// <returns>An CYDAVIKCoroutine</returns>
        protected CYDAVIKCoroutine StartCYDAVIKCoroutine(System.Collections.IEnumerator coroutine)
        {
            // Untyped variant: only the running state, any stored exception and the Unity
            // Coroutine handle are kept; no result value is captured.
            return this.CYDAVIKStartCoroutine(coroutine);
        }

        #endregion
    }
}
