/*
 * Request for a superintendent's projects on a given date.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class ProjectFromSurintendantRequest
    {
        public DateTime ProjectDate { get; set; }
        public string Username { get; set; }
    }
}
