namespace CYDAVIK.Core.ConnectivityManager
{
    /// <summary>
    /// Which button of a PopupWrapper's popup was pressed, or that none has been yet.
    /// </summary>
    public enum PopupStatus
    {
        WaitingUserFeedback,
        CloseButtonClick,
        LeftButtonClick,
        RightButtonClick
    }
}
