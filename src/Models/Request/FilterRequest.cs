/*
 * Filter request holding the date the user picked.
 */
using System;

namespace Pelberia.Mobile.Models.Request
{
    public class FilterRequest
    {
        public DateTime DateChoose { get; set; }
    }
}
