/*
 * The base of every log event payload: LogEventReporter and LogEventTranslator take payloads of
 * this type, and the analytics payloads derive from it.
 */
namespace CYDAVIK.Logging.V1
{
    public class LogEventPayload
    {
        public LogEventPayload()
        {
        }
    }
}
