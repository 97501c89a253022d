/*
 * Backs a comments and likes screen for one item, identified by a comment type and related id kept
 * in a single reusable request. Likes and comments come from the App's API client, and each fetch
 * also writes the new count into the matching entry of the shared news-feed list. Each change in
 * the comment box is compared with the previous text to find the typed or removed character. That
 * drives an @-mention search over employees loaded at construction, and SelectSuggestUser then
 * splices the chosen user into the comment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Syncfusion.DataSource.Extensions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Pelberia.Mobile.ViewModels
{
    public class SocialMediaViewModel : BaseViewModel
    {
        public SocialMediaViewModel(CommentTypeEnum commentType, int relatedId, int tabIndex)
        {
            // All employees are loaded once here and searched in memory on each keystroke of a
            // mention.
            users = App.DranoLixApiClient.GetAllEmployee().Data.ToList();
            // The request is built before GetLikes and GetComments because both read its type and
            // related id.
            request = new CreateCommentRequest
            {
                CommentType = commentType,
                RelatedId = relatedId,
                Username = App.CurrentUser.Username
            };
            SelectedIndexSocialTab = tabIndex;
            // Content comments have no like tab, so likes are neither fetched nor counted and only
            // one tab header is shown.
            if (request.CommentType != CommentTypeEnum.Content)
            {
                GetLikes();
                ShowLikeTab = true;
                VisibleTabHeaderCount = 2;
            }
            else
            {
                ShowLikeTab = false;
                VisibleTabHeaderCount = 1;
            }

            GetComments();
            CreateCommentCommand = new Command(CreateComment);
            TapUserNameCommand = new Command(LabelUsername_OnTapped);
        }

        private void LabelUsername_OnTapped(object parameter)
        {
        }

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                isOpen = value;
                NotifyPropertyChanged(nameof(IsOpen));
            }
        }

        public List<MobileEmployeeModel> SearchingUsers
        {
            get => searchingUsers;
            set
            {
                searchingUsers = value;
                // Visibility follows the list: null or empty hides the suggestions.
                SearchingUsersIsVisible = value != null && value.Count > 0;
                NotifyPropertyChanged(nameof(SearchingUsers));
            }
        }

        public bool SearchingUsersIsVisible
        {
            get => searchingUsersIsVisible;
            set
            {
                searchingUsersIsVisible = value;
                NotifyPropertyChanged(nameof(SearchingUsersIsVisible));
            }
        }

        public int CursorPosition
        {
            get => cursorPosition;
            set
            {
                cursorPosition = value;
                NotifyPropertyChanged(nameof(CursorPosition));
            }
        }

        public ICommand TapUserNameCommand { get; set; }

        public event EventHandler OnCommentCreationFailed;

        public event EventHandler OnCommentCreationSucceed;

        public ObservableCollection<CommentModel> Comments
        {
            get => comments;
            set
            {
                comments = value;
                NotifyPropertyChanged(nameof(Comments));
            }
        }

        public ICommand CreateCommentCommand { get; set; }

        public string CurrentComment
        {
            get => currentComment;
            set
            {
                currentComment = value;
                NotifyPropertyChanged(nameof(CurrentComment));
            }
        }

        public bool HasData
        {
            get => hasData;
            set
            {
                hasData = value;
                NotifyPropertyChanged(nameof(HasData));
            }
        }

        public NewsFeedGeneralLikeDto[] Likes
        {
            get => likes;
            set
            {
                likes = value;
                NotifyPropertyChanged(nameof(Likes));
            }
        }

        public bool ReadyToScroll { get; set; }

        public int SelectedIndexSocialTab
        {
            get => selectedIndexSocialTab;
            set
            {
                selectedIndexSocialTab = value;
                NotifyPropertyChanged(nameof(SelectedIndexSocialTab));
            }
        }

        public bool ShowLikeTab
        {
            get => showLikeTab;
            set
            {
                showLikeTab = value;
                NotifyPropertyChanged(nameof(ShowLikeTab));
            }
        }

        public int VisibleTabHeaderCount
        {
            get => visibleTabHeaderCount;
            set
            {
                visibleTabHeaderCount = value;
                NotifyPropertyChanged(nameof(VisibleTabHeaderCount));
            }
        }

        public void MessageInput_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change is reduced to one keyType: the typed character, the BACKSPACE marker,
            // or, when the box was empty, the whole new text. currentPosition is the index of that
            // change and lastPosition the index of the one before it.
            newValue = e.NewTextValue;
            oldValue = e.OldTextValue;

            if (string.IsNullOrEmpty(oldValue))
            {
                lastPosition = 0;
                currentPosition = 0;
                keyType = newValue;
            }
            else if (string.IsNullOrEmpty(newValue))
            {
                // The box was cleared. While a search is open, '@' is recorded as the removed
                // character, so the check below ends the search.
                lastPosition = currentPosition;
                currentPosition = 0;
                keyType = BACKSPACE;
                if (searchingUser)
                    removedChar = '@';
            }
            else
            {
                var isDifferent = false;
                // Finds the first index where the texts differ. Old "ab" to new "abc" stops at 2
                // with keyType "c". Old "abc" to new "ac" stops at 1 as a deletion, with
                // removedChar 'b'.
                for (var i = 0; i < newValue.Length; i++)
                {
                    var isRemoving = newValue.Length < oldValue.Length;
                    if (oldValue.Length <= i || newValue[i] != oldValue[i])
                    {
                        lastPosition = currentPosition;
                        currentPosition = i;
                        if (isRemoving)
                        {
                            keyType = BACKSPACE;
                            removedChar = oldValue[currentPosition];
                        }
                        else
                        {
                            keyType = newValue[i].ToString();
                        }

                        isDifferent = true;
                        break;
                    }
                }

                // No difference inside the new text means characters were cut from its end: old
                // "abc" to new "ab" gives currentPosition 1 and removedChar 'c'.
                if (!isDifferent)
                {
                    currentPosition = newValue.Length - 1;

                    currentPosition = newValue.Length - 1;
                    keyType = BACKSPACE;
                    removedChar = oldValue[currentPosition + 1];
                }
                else if (Math.Abs(currentPosition - lastPosition) > 1)
                {
                    // Reached when the change lands more than one index from the previous one,
                    // such as after the cursor moved, and any open mention search ends.
                    LeaveSearch();
                }
            }

            // Typing '@' opens a search anchored at its index and clears old suggestions.
            if (keyType == "@")
            {
                searchingUser = true;
                SearchingUsers = null;
                atPosition = currentPosition;
            }
            else if (searchingUser)
            {
                // Deleting the '@' itself ends the search before any text is read.
                if (keyType == BACKSPACE && removedChar == '@')
                {
                    LeaveSearch();
                    return;
                }

                // Takes the text after the '@' up to and including the current change. With "hi
                // @mar", '@' at 3 and the change at 6, this is Substring(4, 3), "mar".
                var searchText = newValue.Substring(atPosition + 1, currentPosition - atPosition).ToLower();
                // Suggestions appear only from three characters on; shorter text clears them.
                if (searchText.Length >= 3)
                {
                    SearchingUsersIsVisible = true;
                    var searchingList = new List<MobileEmployeeModel>();

                    searchText = StringHelper.RemoveDiacritics(searchText);

                    // Matches users whose lower-cased, diacritic-free full name contains the
                    // search text, or whose Username equals it exactly.
                    foreach (var user in users.FindAll(x =>
                        StringHelper.RemoveDiacritics(x.CompleteName.ToLower())
                                .Contains(StringHelper.RemoveDiacritics(searchText.ToLower())) ||
                        x.Username == searchText))
                        searchingList.Add(user);

                    SearchingUsers = searchingList;
                }
                else
                {
                    SearchingUsers = null;
                }
            }
        }

        public void SelectSuggestUser(MobileEmployeeModel user)
        {
            SearchingUsers = null;
            searchingUser = false;
            var startValue = newValue.Substring(0, atPosition + 1) + user.FirstName.Replace(" ", "").ToLower() +
                             user.Username;

            var endValue = "";
            // When the change was the last character, nothing follows it to keep.
            if (currentPosition != newValue.Length - 1)
                endValue = newValue.Substring(currentPosition + 1);

            newValue = startValue + endValue;
            CurrentComment = newValue;
            LeaveSearch();
            currentPosition = startValue.Length;
            CursorPosition = currentPosition;
            SearchingUsers = null;
        }

        private void LeaveSearch()
        {
            searchingUser = false;
            SearchingUsersIsVisible = false;
        }

        /// <summary>
        ///     This method gets Likes from a NewsFeed or an AnniversaryDate based on the type of the comment.
        /// </summary>
        public void GetLikes()
        {
            // Only the Anniversary and NewsFeed types load likes. For any other type, Likes stays
            // as it was and no count is written.
            var newsFeedItemToRefreshIndex = -1;
            if (request.CommentType == CommentTypeEnum.Anniversary)
            {
                // Anniversary likes are sorted newest first by ChangedOn; news-feed likes keep the
                // order the API returns.
                Likes = App.DranoLixApiClient.GetLikeFromNewsFeedBirthdayDate(request.RelatedId).Data.ToArray()
                    .OrderByDescending(x => x.ChangedOn).ToArray();
                // For anniversaries the related id is compared with the item's ReleaseDate as a
                // date key, so the match is by type and date rather than by item Id.
                newsFeedItemToRefreshIndex = App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList()
                    .FindIndex(x => x.Type == NewsFeedType.Anniversary &&
                                    x.ReleaseDate.ConvertToDateKey() == request.RelatedId);
            }
            else if (request.CommentType == CommentTypeEnum.NewsFeed)
            {
                Likes = App.DranoLixApiClient.GetLikeFromNewsFeedId(request.RelatedId).Data;
                newsFeedItemToRefreshIndex = App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList()
                    .FindIndex(x => x.Id == request.RelatedId);
            }

            // Writes the like count straight onto the shared news-feed entry, so the feed shows it
            // without a reload of its own.
            if (newsFeedItemToRefreshIndex > -1)
                App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[newsFeedItemToRefreshIndex].LikeCount =
                    likes.Length;
        }

        private void CreateComment(object parameter)
        {
            // Uses the command parameter as the comment text; a null or empty parameter does
            // nothing.
            var val = parameter?.ToString();
            if (string.IsNullOrEmpty(val))
                return;
            // isTapped drops a second invocation while a creation is in progress and is cleared
            // after either outcome.
            if (isTapped)
                return;
            isTapped = true;
            request.Comment = val;
            // A null response or any result other than Success counts as a failure and raises
            // OnCommentCreationFailed with null arguments.
            if (App.DranoLixApiClient.CreateComment(request)?.Result == Result.Success)
            {
                CurrentComment = string.Empty;
                GetComments(true);
                ReadyToScroll = true;
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                // The success event carries the new comment total.
                OnCommentCreationSucceed?.Invoke(this, new EventArg<int>(Comments.Count));
            }
            else
            {
                OnCommentCreationFailed?.Invoke(this, null);
            }

            isTapped = false;
        }

        /// <summary>
        /// Reloads all comments oldest first by CreatedOn and replaces the collection. It then
        /// writes the count into the matching news-feed entry the same way GetLikes does, and sets
        /// HasData.
        /// </summary>
        private void GetComments(bool byAdding = false)
        {
            var newsFeedItems = App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList();
            var newsFeedItemToRefreshIndex = -1;
            Comments = App.DranoLixApiClient.GetComments(request.CommentType, request.RelatedId).Data.ToList()
                .OrderBy(x => x.CreatedOn).ToObservableCollection();
            // After a post, the newest comment is removed and added back, so the collection raises
            // a Remove and then an Add for that item.
            if (byAdding)
            {
                var lastComment = Comments[Comments.Count - 1];
                Comments.Remove(lastComment);
                Comments.Add(lastComment);
            }

            if (request.CommentType == CommentTypeEnum.Anniversary)
            {
                newsFeedItemToRefreshIndex = newsFeedItems.FindIndex(x =>
                    x.Type == NewsFeedType.Anniversary && x.ReleaseDate.ConvertToDateKey() == request.RelatedId);
            }
            else if (request.CommentType == CommentTypeEnum.NewsFeed)
            {
                newsFeedItemToRefreshIndex = newsFeedItems.FindIndex(x => x.Id == request.RelatedId);
            }

            if (newsFeedItemToRefreshIndex > -1)
                App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[newsFeedItemToRefreshIndex].CommentCount =
                    Comments.Count;

            HasData = Comments.Count > 0;
        }

        /// <summary>
        /// Marker for a deletion in keyType, which otherwise holds the typed text.
        /// </summary>
        private const string BACKSPACE = "BACKSPACE";

        private readonly CreateCommentRequest request;

        private readonly List<MobileEmployeeModel> users;

        private int atPosition;

        private ObservableCollection<CommentModel> comments;

        private string currentComment;

        private int currentPosition;

        private int cursorPosition;

        private bool hasData;

        private bool isOpen;

        private bool isTapped;

        private string keyType;

        private int lastPosition;

        private NewsFeedGeneralLikeDto[] likes;

        /// <summary>
        /// Both start empty, so the first change is handled by the empty-old-text branch.
        /// </summary>
        private string newValue = string.Empty;

        private string oldValue = string.Empty;

        private char removedChar;

        private bool searchingUser;

        private List<MobileEmployeeModel> searchingUsers;

        private bool searchingUsersIsVisible;

        private int selectedIndexSocialTab;

        private bool showLikeTab;

        private int visibleTabHeaderCount;
    }
}
