/*
 * A synapse command carrying the outcome of a login request. LoginPageController.HandleSC reads it
 * to choose the dialog, scene and analytics. The result is fixed in the constructor and exposed
 * read-only, though subclasses can still write m_result because it is protected.
 */
using CYDAVIK.Core.Synapse.V1;

namespace BribeRex.Utility.V1
{
    public class LoginRequestCompleteSC : SynapseCommand
    {
        /**************************************
         * Object Declarations
         **************************************/

        public enum Result
        {
            /// <summary>
            /// Success is the only value HandleSC treats as a successful login; every other value
            /// is reported as a failure.
            /// </summary>
            Success,
            NotAuthorized,
            UnsupportedAccount,
            Renew,
            NetworkError
        };

        /*************************************
         * Get, Set
         *************************************/

        public Result result
        {
            get
            {
                return m_result;
            }
        }

        /*************************************
         * Private Variables
         *************************************/
        protected Result m_result;

        /*************************************
         * Public Methods
         *************************************/
        public LoginRequestCompleteSC(Result result)
        {
            m_result = result;
        }

    }
}
