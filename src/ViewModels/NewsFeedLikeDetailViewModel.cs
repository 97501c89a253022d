/*
 * Loads the likes shown in a like-detail list, either for one news-feed item by its id or for a
 * birthday entry identified by a date.
 */
using System.Linq;
using Pelberia.Mobile.Models;
using Syncfusion.DataSource.Extensions;

namespace Pelberia.Mobile.ViewModels
{
    public class NewsFeedLikeDetailViewModel : BaseViewModel
    {
        public NewsFeedLikeDetailViewModel(int newsFeedId)
        {
            Likes = App.DranoLixApiClient.GetLikeFromNewsFeedId(newsFeedId).Data;
        }

        public NewsFeedLikeDetailViewModel(System.DateTime birthdayDate)
        {
            var birthdayDateString = Helpers.DateTimeHelper.ConvertToDateKey(birthdayDate);
            // The date is passed as a key string, and the results are sorted newest ChangedOn
            // first, unlike the id overload.
            Likes = App.DranoLixApiClient.GetLikeFromNewsFeedBirthdayDate(birthdayDateString).Data.OrderByDescending(x => x.ChangedOn).ToArray();
        }

        #region properties
        public NewsFeedGeneralLikeDto[] Likes { get; set; }
        #endregion
    }
}
