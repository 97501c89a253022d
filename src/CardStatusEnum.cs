/*
 * NotApprove is 0 and so the default; Approve is 1 and Reject is 2.
 */
namespace Pelberia.Mobile
{
    public enum CardStatusEnum
    {
        NotApprove,
        Approve,
        Reject
    }
}
