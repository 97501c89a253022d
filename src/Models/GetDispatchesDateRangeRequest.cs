/*
 * Start and end dates for a dispatch date-range query.
 */
using System;

namespace Pelberia.Mobile.Models
{
    class GetDispatchesDateRangeRequest
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
