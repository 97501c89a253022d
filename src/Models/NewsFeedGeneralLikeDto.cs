/*
 * One like on a news-feed item, with the liker's name and birthday, the time of the like, and a
 * profile picture address.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class NewsFeedGeneralLikeDto
    {
        public DateTime BirthdayDate { get; set; }
        public DateTime ChangedOn { get; set; }
        public string CompleteName { get; set; }
        public bool HasProfilePicture { get; set; }
        public int NewsFeedId { get; set; }
        /// <summary>
        /// Built from Username each time it is read, whatever HasProfilePicture says.
        /// </summary>
        public string ProfilePicture => $"https://profilestorage.example/profile-picture/{Username}.jpg";
        public string Username { get; set; }
    }
}
