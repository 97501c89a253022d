using System;

namespace Pelberia.Mobile
{
    // Les dates du serveur sont en UTC (souvent sans Kind) ; l'affichage se fait en heure locale.
    public static class UtcHelper
    {
        public static DateTime ToUtc(DateTime date)
        {
            // An Unspecified date is taken as already UTC and only relabelled, never shifted.
            return date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : DateTime.SpecifyKind(date, DateTimeKind.Utc);
        }

        public static DateTime FromUtc(DateTime date)
        {
            // A Local input goes to UTC and back, so it returns the same instant.
            return ToUtc(date).ToLocalTime();
        }
    }
}
