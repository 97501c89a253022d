/*
 * Request carrying an app version for the beta check.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class SupportIsBetaVersionRequest
    {
        public string Version { get; set; }
    }
}
