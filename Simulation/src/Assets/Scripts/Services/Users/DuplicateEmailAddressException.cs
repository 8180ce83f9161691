/*
 * An Exception subclass that only passes its message to the base constructor.
 */
namespace Assets.Scripts.Services.Users
{
    public class DuplicateEmailAddressException : System.Exception
    {
        public DuplicateEmailAddressException(string message) : base(message)
        {

        }
    }
}
