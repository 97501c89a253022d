/*
 * Plain search hit pairing an Id with a display Name for the news-feed search results.
 */
namespace Pelberia.Mobile.ViewModels
{
    public class NewsFeedSearchResultModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
