namespace Pelberia.Mobile
{
    // La valeur entière donne la clé de texte NotificationCenterEnum{n}.
    public enum NotificationCenterEnum
    {
        NewsFeed = 1,
        /// <summary>
        /// Implicit values 2 to 11; inserting a member shifts later keys.
        /// </summary>
        Event,
        CommentContent,
        CommentNewsFeed,
        CommentAnniversary,
        Survey,
        Message,
        Content,
        Paystub,
        NewAssignation,
        AvailabilitySaturday
    }
}
