/*
 * The log levels of CYDAVIKBehaviour and Logger, one bit each, so a behaviour's logLevel can let
 * any mix of them through; All lets every level through.
 */
using System;

namespace CYDAVIK.Core.Frameworks.V1
{
    /// <summary>
    /// Log levels as bit flags: CYDAVIKBehaviour tests one bit per message.
    /// </summary>
    [Flags]
    public enum LogType
    {
        Info = 1,
        Warning = 2,
        Error = 4,
        Exception = 8,
        All = Info | Warning | Error | Exception
    }
}
