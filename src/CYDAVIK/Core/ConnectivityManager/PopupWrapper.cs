namespace CYDAVIK.Core.ConnectivityManager
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.UI.V1;

    /// <summary>
    /// Popup State used for controlling the flow of the popup in the fragment using it.
    /// </summary>
    public class PopupWrapper
    {
        // Popup constants for identifying button clicking
        private const string POPUP_PREFAB_NAME = "Popup_Generic2button";
        private const string POPUP_CLOSE_BUTTON_KEY = "CloseButton";
        private const string POPUP_LEFT_BUTTON_KEY = "CTAButtonLeft";
        private const string POPUP_RIGHT_BUTTON_KEY = "CTAButtonRight";
        private static readonly Type POPUP_CONTROLLER_TYPE = typeof(Window);

        /// <summary>
        /// Gets or sets popup status for button presses.
        /// </summary>
        public PopupStatus PopupStatus { get; private set; }

        /// <summary>
        /// Shows the popup with the given title, message and button labels.
        /// </summary>
        public PopupWrapper(string p_title, string p_message, List<string> buttonLabels)
        {
            // Set popup status
            this.PopupStatus = PopupStatus.WaitingUserFeedback;

            // Generate popup window
            Synapse.V1.Transmitter.instance.Send(new Core.Synapse.V1.ShowMessageSC()
            {
                title = p_title,
                message = p_message,
                lables = buttonLabels,
                windowStyle = POPUP_PREFAB_NAME,
                controllerType = POPUP_CONTROLLER_TYPE,
                callbackAction = this.PopupButtonHandler
            });
        }

        public PopupWrapper(string p_title, string p_message, string leftButtonName, string rightButtonName) :
            this(p_title, p_message, new List<string>{ leftButtonName, rightButtonName }) { }

        /// <summary>
        /// Handles which button was pressed
        /// </summary>
        private void PopupButtonHandler(string buttonName)
        {
            switch (buttonName)
            {
                case POPUP_CLOSE_BUTTON_KEY:
                    this.PopupStatus = PopupStatus.CloseButtonClick;
                    break;

                case POPUP_LEFT_BUTTON_KEY:
                    this.PopupStatus = PopupStatus.LeftButtonClick;
                    break;

                case POPUP_RIGHT_BUTTON_KEY:
                    this.PopupStatus = PopupStatus.RightButtonClick;
                    break;
            }
        }
    }
}
