/*
 * A reward type that can be redeemed with points, with its category, description, image, point
 * cost and quantity.
 */
namespace Pelberia.Mobile.Models
{
    public class TransactionPointTypeModel
    {
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public string ImagePath { get; set; }
        public string Name { get; set; }
        public int Points { get; set; }
        public int Quantity { get; set; }
    }
}
