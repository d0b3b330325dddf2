/*
 * Six outcomes of a Facebook login callback, running from null or error responses through cancel,
 * empty and missing permissions to success.
 */
namespace Evvezo.Utils
{
    /// <summary>
    /// Source : https://developers.facebook.com/docs/unity/reference/current/FB.Login
    /// </summary>
    public enum FacebookCallbackType
    {
        NullResponse,
        ErrorResponse,
        CancelResponse,
        EmptyResponse,
        NotEnoughPermissions,
        SuccessResponse
    }
}
