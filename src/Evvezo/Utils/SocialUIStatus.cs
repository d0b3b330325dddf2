/*
 * Login state of the social UI, numbered one to three.
 */
namespace Evvezo.Utils
{
    public enum SocialUIStatus
    {
        NoneLogin = 1,
        ProcessLogin = 2,
        Logined = 3
    }
}
