/*
 * Points transaction for a username at a log date, with its detail lines, total points and an
 * optional event.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class TransactionPointsModel
    {
        public List<TransactionPointsDetailModel> Details { get; set; }
        public int? EventId { get; set; }
        public bool IsComplete { get; set; }
        public DateTime LogDate { get; set; }
        public int TotalPointsSpent { get; set; }
        public string Username { get; set; }
    }
}
