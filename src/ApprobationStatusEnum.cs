/*
 * Three states valued 0 to 2; InProgress is 0 and so the default.
 */
namespace Pelberia.Mobile
{
    public enum ApprobationStatusEnum
    {
        InProgress,
        Approved,
        NotApproved
    }
}
