/*
 * The kind of error ErrorHandler reports: a general error, a resource that cannot be loaded or
 * recognised, or an exception thrown by a caller's load callback.
 */
namespace CYDAVIK.Error.V1
{
    public enum ErrorCategory
    {
        ERROR,
        CAN_NOT_LOAD_RES,
        CAN_NOT_RECOGNIZE_RES,
        EXCEPTION_IN_LOAD_RES_CALLBACK
    }
}
