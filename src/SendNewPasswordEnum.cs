/*
 * Channel used to send a new password: text message or email.
 */
namespace Pelberia.Mobile
{
    public enum SendNewPasswordEnum
    {
        TextMessage,
        Email
    }
}
