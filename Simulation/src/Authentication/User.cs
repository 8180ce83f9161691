/*
 * Holds the signed-in user as one static instance. Initialize builds a new User from the login
 * values, and Instance returns it. The private constructor makes Initialize the only way to create
 * one. Instance returns null before the first call. Each later call replaces the whole object, so
 * references taken earlier keep the old values.
 */
using System.Collections.Generic;
using System.Linq;

namespace Authentication
{
    public class User
    {
        public static void Initialize(string username, string authToken, string emailAddress, bool emailValidated, List<object> flags)
        {
            // Each flag is cast directly to string, so a non-string element throws
            // InvalidCastException and a null list throws ArgumentNullException. A null element
            // stays null.
            _instance = new User { Username = username, AuthToken = authToken, EmailAddress = emailAddress, EmailValidated = emailValidated, Flags = flags.Select(f => (string)f).ToList()};
        }

        public static User Instance()
        {
            return _instance;
        }

        private User()
        {
        }

        public string Username
        {
            get
            {
                return _username;
            }

            set
            {
                _username = value;
            }
        }

        public string AuthToken
        {
            get
            {
                return _authToken;
            }

            set
            {
                _authToken = value;
            }
        }

        /// <summary>
        /// Holds a new list built in Initialize, so later changes to the caller's original list are
        /// not seen here.
        /// </summary>
        public List<string> Flags
        {
            get
            {
                return _flags;
            }

            set
            {
                _flags = value;
            }
        }

        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }

            set
            {
                _emailAddress = value;
            }
        }

        public bool EmailValidated
        {
            get
            {
                return _emailValidated;
            }

            set
            {
                _emailValidated = value;
            }
        }

        private static User _instance;

        private string _username;

        private string _authToken;

        private List<string> _flags;

        private string _emailAddress;

        private bool _emailValidated;
    }
}
