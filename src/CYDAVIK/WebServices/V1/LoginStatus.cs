/*
 * The states LoginGuiPanel shows; it starts NOT_LOGGED_IN and hides itself at LOGIN_OK.
 */
namespace CYDAVIK.WebServices.V1
{
    public enum LoginStatus
    {
        NOT_LOGGED_IN,
        REQUEST_WAS_SENDED,
        SERVER_INIT_IN_PROGRESS,
        SERVER_INIT_ERROR,
        LOGIN_OK,
        LOGIN_ERROR
    }
}
