/*
 * One line of a points transaction: product or event, quantity, points spent and a numeric type.
 */
namespace Pelberia.Mobile
{
    public class TransactionPointsDetailModel
    {
        public string EventName { get; set; }
        public bool HasEvent { get; set; }
        public int PointsSpent { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public int TransactionType { get; set; }
    }
}
