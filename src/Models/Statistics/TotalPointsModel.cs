/*
 * Total points and their total cash value.
 */
namespace Pelberia.Mobile.Models.Statistics
{
    public class TotalPointsModel
    {
        public double TotalCashValue { get; set; }
        public int TotalPoints { get; set; }
    }
}
