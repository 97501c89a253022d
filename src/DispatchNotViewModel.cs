/*
 * Count of not-viewed items for one project date.
 */
using System;

namespace Pelberia.Mobile
{
    public class DispatchNotViewModel
    {
        public int NotViewCount { get; set; }
        public DateTime ProjectDate { get; set; }
    }
}
