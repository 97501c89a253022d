using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelberia.Mobile
{
    public class PunchModel
    {
        // Vrai quand la prochaine action permise est une entrée (punch in).
        public bool CurrentIsIn { get; set; }
        public List<TimeSlotModel> TimeSlots { get; set; } = new List<TimeSlotModel>();
        public PunchErrorCodeEnum? PunchErrorCodeEnum { get; set; }
        public int TotalWorkedTime { get; set; }

        // Total en secondes des plages de la journée, la plage ouverte comptée jusqu'à maintenant.
        public void CalculateTotalWorkedTime()
        {
            // Local seconds since midnight, so Start and End must use the same scale.
            var now = (int)DateTime.Now.TimeOfDay.TotalSeconds;
            // Slots without Start are skipped, and an open slot counts up to now: start 28800, no
            // end, now 32400 adds 3600.
            TotalWorkedTime = TimeSlots?.Where(x => x.Start.HasValue).Sum(x => (x.End ?? now) - x.Start.Value) ?? 0;
        }
    }
}
