/*
 * Priority of a news feed item; Normal is the zero default.
 */
namespace Pelberia.Mobile
{
    public enum NewsFeedPriority
    {
        Normal,
        High
    }
}
