/*
 * Holds a user name, a password and an authentication type for HTTP requests. All three are set
 * once by a constructor and are read-only after that because their setters are private. The
 * two-argument constructor passes AuthenticationTypes.Unknown to the full constructor.
 */
namespace BestHTTP.Authentication
{
    public sealed class Credentials
    {
        /// <summary>
        /// Authentication mechanism that the crendetial's should be used. Its default value is AuthenticationTypes.Unknown.
        /// </summary>
        public AuthenticationTypes Type { get; private set; }

        /// <summary>
        /// UserName part of the credentials.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Password part of the credentials.
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Constructor where the type of the credential isn't specified.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public Credentials(string userName, string password)
            : this(AuthenticationTypes.Unknown, userName, password)
        {}

        /// <summary>
        /// Complete constructor.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public Credentials(AuthenticationTypes type, string userName, string password)
        {
            // Values are stored as given, with no check for null or empty strings.
            this.Type = type;
            this.UserName = userName;
            this.Password = password;
        }
    }
}
