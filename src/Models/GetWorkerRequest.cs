/*
 * Request for workers by project number and project date.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class GetWorkerRequest
    {
        public DateTime ProjectDate { get; set; }
        public string ProjectNumber { get; set; }
    }
}
