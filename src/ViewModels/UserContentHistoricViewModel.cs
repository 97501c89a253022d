/*
 * Loads the current user's log entries for one content, keeps only those with a Sequence value and
 * orders them newest first by LogDate.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelberia.Mobile.ViewModels
{
    public class UserContentHistoricViewModel : BaseViewModel
    {
        public List<UserContentModel> UserContents { get; set; }
        public CategoryEnum CategoryEnum { get; set; }

        public UserContentHistoricViewModel(CategoryEnum categoryEnum, int contentId)
        {
            CategoryEnum = categoryEnum;
            // Entries without a Sequence are dropped; ContentViewModel.LogQuizClicked sets
            // Sequence to null when it starts a new attempt.
            UserContents = App
                .DranoLixApiClient
                .GetUserContentLog(App.CurrentUser.Id, contentId)
                .Data
                .Where(x => x.Sequence != null)
                .OrderByDescending(x => x.LogDate)
                .ToList();
        }
    }
}
