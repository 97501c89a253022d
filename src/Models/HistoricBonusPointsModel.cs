/*
 * Bonus points with the time they were created, for a history list.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class HistoricBonusPointsModel
    {
        public DateTime CreatedOn { get; set; }
        public int Points { get; set; }
    }
}
