/*
 * Outcome codes for operations; Unknown is the zero default.
 */
namespace Pelberia.Mobile
{
    public enum Result
    {
        Unknown,
        Success,
        Error,
        Unauthorized,
        UrlNotFound,
        AccountNotConfirmed,
        InvalidData
    }
}
