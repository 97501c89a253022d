/*
 * Project entry for hours-worked approval: id, name, code, date and work order.
 */
using System;

namespace Pelberia.Mobile
{
    public class HoursWorkedApprobationProjectModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ProjectCode { get; set; }
        public DateTime ProjectDate { get; set; }
        public string WorkOrder { get; set; }
    }
}
