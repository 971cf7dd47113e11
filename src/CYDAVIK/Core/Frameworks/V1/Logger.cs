/*
 * Static logger that echoes each message to the Unity console and appends a framed block with
 * time, level, message and current stack trace to CYDAVIK/Log.txt under
 * Application.persistentDataPath. The static constructor creates the directory and opens the file
 * once, on first use of any member. Every write is flushed immediately. The entry points are
 * internal and apply no filtering; level filtering is done by CYDAVIKBehaviour's wrappers.
 */
using System.IO;
using UnityEngine;
using System.Text;
using System;


namespace CYDAVIK.Core.Frameworks.V1
{
    /// <summary>
	/// Writes log messages to the Unity console and appends them to a log file.
	/// </summary>
	public class Logger
	{
        private static readonly string FileName = "Log.txt";
        private static FileStream m_fileStream;
        private static TextWriter m_streamWriter;
		
		/// <summary>
		/// If the directory or file cannot be created, this static constructor throws, and as with
		/// any failing static constructor, every later use of Logger fails as well.
		/// </summary>
		static Logger()
		{
            string directoryPath = Path.Combine(Application.persistentDataPath, "CYDAVIK");
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            string path = Path.Combine(directoryPath, FileName);
            // FileMode.Append creates the file when it is absent and writes at its end, so entries
            // accumulate across runs.
            m_fileStream = new FileStream(path, FileMode.Append, FileAccess.Write);
            m_streamWriter = new StreamWriter(m_fileStream);
        }

		~Logger()
		{
            if( m_streamWriter != null)
            {
                m_streamWriter.Flush();
                m_streamWriter.Close();
                m_streamWriter.Dispose();
            }

            if ( m_fileStream != null )
            {
                m_fileStream.Close();
                m_fileStream.Dispose();
            }
		}

        /// <summary>
        /// Logs an exception
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        internal static void LogException( Exception exception )
		{
            // A null exception is ignored completely, reaching neither the console nor the file.
            if (exception != null)
            {
                Debug.LogException(exception);
                LogLine(LogType.Exception, exception);
            }
		}

        /// <summary>
		/// Logs an error
		/// </summary>
		/// <param name='error'>
		/// Debug message
		/// </param>
		internal static void LogError( string error )
		{
            Debug.LogError(error );
            LogLine(LogType.Error, error);
        }

        /// <summary>
		/// Logs an error with additional data
		/// </summary>
		/// <param name='error'>
		/// Debug message
		/// </param>
		internal static void LogError( string errorFormmatted, object[] args)
		{
            // The console gets the formatted text, while the file block gets the raw format string
            // as its message, with the args handled separately.
            string error = string.Format(errorFormmatted, args);
            Debug.LogError(error);
            Logger.LogLine(LogType.Error, errorFormmatted, args);
		}

        /// <summary>
	    /// Logs a warning with additional Data
	    /// </summary>
	    /// <param name='warning'>
	    /// Debug message.
	    /// </param>
	    internal static void LogWarning( string warningFormatted, object[] args )
        {
            string warning = string.Format(warningFormatted, args);
            Debug.LogWarning(warning);
            Logger.LogLine(LogType.Warning, warningFormatted, args);
        }

   
        /// <summary>
		/// Logs a warning
		/// </summary>
		/// <param name='warning'>
		/// Debug message.
		/// </param>
		internal static void LogWarning( string warning )
		{
            Debug.LogWarning( warning );
            Logger.LogLine(LogType.Warning, warning);
		}

        /// <summary>
		/// Logs a debug message
		/// </summary>
		/// <param name='debug'>
		/// Debug message.
		/// </param>
		internal static void Log(string logFormatted, object[] args)
		{
            string log = string.Format(logFormatted, args);
            Debug.Log(log);
            Logger.LogLine(LogType.Info, logFormatted, args);
		}

        /// <summary>
        /// Logs a debug message
        /// </summary>
        /// <param name='debug'>
        /// Debug message.
        /// </param>
        internal static void Log(string log)
        {
            Debug.Log(log);
            Logger.LogLine(LogType.Info, log);
        }

        private static void LogLine(LogType type, Exception exception)
        {
            // Block layout: timestamp, level, message, exception type and stack trace, each
            // bracketed on its own CRLF-terminated line.
            StringBuilder logData = new StringBuilder("[" + GetCurrentTime() + "]" + "\r\n");
            logData.Append("[" + type + "]" + "\r\n");
            logData.Append("[Message] " + exception.Message + "\r\n");
            logData.Append("[Type] " + exception.GetType() + "\r\n");
            // Environment.StackTrace is the stack at this logging call, not where the exception
            // was thrown.
            logData.Append("[StackTrace] " + Environment.StackTrace + "\r\n");
            // Each entry is framed by dashed separator lines written before and after it.
            Logger.WriteLineToFile("------------------------------------------------------------------------------------");
            Logger.WriteLineToFile(logData.ToString());
            Logger.WriteLineToFile("------------------------------------------------------------------------------------");
        }
        
        private static void LogLine(LogType type, string message, object[] args = null)
        {
            StringBuilder logData = new StringBuilder("[" + GetCurrentTime() + "]"+ "\r\n");
            logData.Append("[" + type +"]" + "\r\n" );
            logData.Append("[Message] " + message + "\r\n");
            if (args != null)
            {
                logData.Append("[Data] " + string.Join(", ", args) + "\r\n");
            }
            logData.Append("[StackTrace] " + Environment.StackTrace + "\r\n");
            Logger.WriteLineToFile("------------------------------------------------------------------------------------");
            Logger.WriteLineToFile(logData.ToString());
            Logger.WriteLineToFile("------------------------------------------------------------------------------------");
        }

        private static void WriteLineToFile(string line)
        {
            // Writes are skipped when there is no writer.
            if (m_streamWriter != null)
            {
                m_streamWriter.WriteLine(line);
                // Flushing after every line keeps entries on disk even if the process ends without
                // closing the stream.
                m_streamWriter.Flush();
            }
        }

        private static string GetCurrentTime()
        {
            // Local time in the current culture's default date format.
            return DateTime.Now.ToString();
        }
	}
}
