/*
 * Bonus points granted to a user, with a reason, an optional survey id and an integer date key.
 */
namespace Pelberia.Mobile.Models
{
    public class BonusPointsModel
    {
        public int DateKeyReason { get; set; }
        public int Points { get; set; }
        public BonusPointsReasonEnum Reason { get; set; }
        public int? SurveyId { get; set; }
        public string Username { get; set; }
    }


}
