/*
 * A schedule date with extra info and a count of unseen items.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class ScheduleDateChooserModel
    {
        public DateTime Date { get; set; }
        public string AdditionnalInfo { get; set; }
        public int NotViewCount { get; set; }
    }
}
