/*
 * A site's open or closed answer for a Saturday, by project and region.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class SiteOpenAnswertModel
    {
        public bool IsOpen { get; set; }
        public string ProjectCode { get; set; }
        public string Region { get; set; }
        public DateTime SaturdayDate { get; set; }
    }
}
