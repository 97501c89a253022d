/*
 * Error codes a punch can report: minimum interval or invalid data.
 */
namespace Pelberia.Mobile
{
    public enum PunchErrorCodeEnum
    {
        MinimumInterval,
        InvalidData
    }
}
