/*
 * Numbered activity codes starting at 1, so ConcretePouring is 8 and zero names none.
 */
namespace Pelberia.Mobile
{
    public enum ActivityEnum
    {
        NewsFeedTapped = 1,
        SearchNewsFeed,
        ViewMore,
        Notification,
        Events,
        TrainingNavigation,
        SearchVideo,
        ConcretePouring
    }
}
