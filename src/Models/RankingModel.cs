/*
 * A user's leaderboard entry with rank, points, region and default job. CompleteName gives
 * "LASTNAME, FirstName" and throws if LastName is null.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class RankingModel
    {
        public string CompleteName => $"{LastName.ToUpper()}, {FirstName}";
        public string CompleteNameSearch => $"{FirstName} {LastName}";
        public string DefaultJob { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int Points { get; set; }
        public int Rank { get; set; }
        public string Region { get; set; }
        public string Username { get; set; }
    }
}
