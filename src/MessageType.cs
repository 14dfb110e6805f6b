/*
 * Picks which message menu MessageBox opens; RatemeHandler asks with RateMe.
 */
namespace WelbeVel.Menus
{
    public enum MessageType
    {
        YESNO,
        RateMe
    }
}
