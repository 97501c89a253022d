/*
 * A date together with the hours-worked rows that belong to it, for date selection.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile.Models.HoursWorkConfirmation
{
    public class DateChooserModel
    {
        public DateTime Date { get; set; }
        public List<HoursWorkedModel> HoursWorked { get; set; }
    }
}
