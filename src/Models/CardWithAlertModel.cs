/*
 * Pairs a card type with a flag for whether it shows an alert.
 */
namespace Pelberia.Mobile.Models
{
    public class CardWithAlertModel
    {
        public CardTypeEnum CardType { get; set; }
        public bool HasAlert { get; set; }
    }
}
