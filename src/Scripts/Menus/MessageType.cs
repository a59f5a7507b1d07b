/*
 * Chooses which message menu MessageBox opens; an unknown value gives null.
 */
namespace WelbeVel.Menus
{
    public enum MessageType
    {
        Default, RateMe
    }
}
