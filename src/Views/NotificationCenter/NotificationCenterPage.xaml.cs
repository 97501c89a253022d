/*
 * Shows the user's notifications, lets a swiped row be deleted after confirmation, and opens the
 * page that matches a tapped notification's type. The swipe handlers record which row is open, and
 * the delete handler reads that index and then clears it. The isTapped flag keeps a second tap or
 * delete from starting while a handler is still waiting on a dialog or a navigation. A tap
 * deserializes the notification's raw JSON into a model for its type, often checks the target
 * through App.DranoLixApiClient, logs the activity on a background task and pushes a modal page.
 */
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models.NewsFeed;
using Pelberia.Mobile.Models.NotificationCenter;
using Pelberia.Mobile.Views.Formations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NotificationCenter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationCenterPage : ContentPage
    {
        /// <summary>
        /// Set at the start of both the tap handler and the delete handler, and cleared before each
        /// return shown, so a fast double tap can't push two modal pages or send two deletes.
        /// </summary>
        private bool isTapped;
        /// <summary>
        /// Created with the page and used as its binding context; itemIndex indexes into its
        /// Notifications collection.
        /// </summary>
        private readonly NotificationCenterViewModel viewModel = new NotificationCenterViewModel();
        /// <summary>
        /// Index of the row whose swipe view is open, or -1 when no row is open. At -1 a confirmed
        /// delete does nothing.
        /// </summary>
        private int itemIndex = -1;

        public NotificationCenterPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the items each time the page appears, not only once at construction.
            viewModel.ItemsSourceRefresh();
        }

        private async void DeleteNotification_Tapped(object sender, EventArgs e)
        {
            // Drops the tap while another tap or delete is still running.
            if (isTapped) { return; }
            isTapped = true;

            if (await DisplayAlert(Properties.Resources.Warning,
                Properties.Resources.ConfirmDeleteNotification,
                Properties.Resources.Yes,
                Properties.Resources.No))
            {
                // itemIndex is -1 if a new swipe started after the last one ended, so a
                // confirmation then deletes nothing.
                if (itemIndex >= 0)
                {
                    // Data is a bool, and the row is removed locally only when the server reports
                    // success, which keeps the list in step with the server. Both reads of
                    // Notifications rely on itemIndex still pointing at the same row across the
                    // await above.
                    if (App.DranoLixApiClient.DeleteNotification(viewModel.Notifications[itemIndex].Id).Data)
                    {
                        viewModel.DeleteMessage(viewModel.Notifications[itemIndex]);
                    }
                    else
                    {
                        await DisplayAlert(Properties.Resources.Error,
                            Properties.Resources.CantDeleteNotification,
                            Properties.Resources.Ok);
                    }
                }
            }

            // Runs after a confirm, a decline or a failed delete alike. It closes the swipe and
            // clears the index so that a later delete can't act on a stale row.
            notificationListView.ResetSwipe(false);
            itemIndex = -1;
            isTapped = false;
        }

        private async void NotificationListView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped) { return; }
            isTapped = true;

            // The cast assumes every list item is a NotificationCenterModel; any other item type
            // throws InvalidCastException.
            var model = (NotificationCenterModel)e.ItemData;
            switch (model.Type)
            {
                case NotificationCenterEnum.NewsFeed:
                    // The JSON in NotificationRaw has a shape that depends on Type, so each case
                    // deserializes it into its own model class.
                    var newsFeedId = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterBaseItemModel>(model.NotificationRaw).Id;
                    // The log runs on the thread pool and its task is discarded, so navigation
                    // doesn't wait for it and any exception it throws isn't observed here.
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, newsFeedId, ((int)model.Type).ToString()); });

                    // The increment is sent before the fetch below, so the counts copied into the
                    // feed list are read after this call.
                    App.DranoLixApiClient.AddNewsFeedViewCount(newsFeedId);
                    var newsFeed = App.DranoLixApiClient.GetNewsFeedById(newsFeedId).Data;
                    // Data is null when the news feed item no longer exists. The flag has to be
                    // cleared here because this return skips the reset at the end.
                    if (newsFeed == null)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.NewsFeedAssociatedNotFound, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }

                    // Copies the fresh counts into the shared feed list in App.ViewModel. ToList
                    // gives FindIndex, and the result is -1 when the item isn't loaded, in which
                    // case nothing is updated.
                    var index = App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList().FindIndex(x => x.Id == newsFeedId);
                    if (index > -1)
                    {
                        App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[index].ViewCount = newsFeed.ViewCount;
                        App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[index].LikeCount= newsFeed.LikeCount;
                    }

                    await Navigation.PushModalAsync(new NewsFeedDetailPage(newsFeed));
                    break;
                case NotificationCenterEnum.CommentContent:
                    var commentItemTapped = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterBaseItemModel>(model.NotificationRaw);
                    if (!App.DranoLixApiClient.GetCommentIsActive(commentItemTapped.Id).Data)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.CommentNotFound, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }
                    // Maps the comment to the id of the content it was posted on.
                    var relatedId = App.DranoLixApiClient.GetRelatedIdFromCommentId(commentItemTapped.Id).Data;
                    if (App.DranoLixApiClient.GetContentById(relatedId).Data==null)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.ContentAssociatedNotFound, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }
                    else if (App.DranoLixApiClient.GetMandatoryContents().Data.Length > 0)
                    {
                        await Navigation.PushModalAsync(new MandatoryContentPage(), true);
                    }
                    else 
                    {
                        _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, relatedId, ((int)model.Type).ToString()); });

                        // The content is fetched a second time, because the result of the
                        // existence check above wasn't kept.
                        var formation = App.DranoLixApiClient.GetContentById(relatedId).Data;
                        // The parent category id returned for the content's training is cast to
                        // CategoryEnum for FormationDetail.
                        var trainingCategory =(CategoryEnum)App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(formation.TrainingId).Data;
                        // Passes the comment id along with the content id.
                        await Navigation.PushModalAsync(new FormationDetail(relatedId, trainingCategory, false, commentItemTapped.Id), true);
                    }

                    break;
                case NotificationCenterEnum.CommentNewsFeed:
                    var commentNewsFeedTapped = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterBaseItemModel>(model.NotificationRaw);
                    if (!App.DranoLixApiClient.GetCommentIsActive(commentNewsFeedTapped.Id).Data)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.CommentNotFound, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }
                    // relatedId is declared in the CommentContent section; C# switch sections
                    // share one scope, so here the variable is only assigned.
                    relatedId = App.DranoLixApiClient.GetRelatedIdFromCommentId(commentNewsFeedTapped.Id).Data;
                    // Unlike the CommentContent case, the log is written before the existence
                    // check, so it is recorded even when the news feed item is missing.
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, relatedId, ((int)model.Type).ToString()); });
                    var commentNewsFeed = App.DranoLixApiClient.GetNewsFeedById(relatedId).Data;
                    if (commentNewsFeed == null)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.NewsFeedAssociatedNotFound, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }

                    // The view count is added only after the item is confirmed to exist, whereas
                    // the NewsFeed case adds it before fetching.
                    App.DranoLixApiClient.AddNewsFeedViewCount(relatedId);

                    var indexNewsFeed = App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList().FindIndex(x => x.Id == relatedId);
                    if (indexNewsFeed > -1)
                    {
                        App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[indexNewsFeed].ViewCount = commentNewsFeed.ViewCount;
                        App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[indexNewsFeed].LikeCount = commentNewsFeed.LikeCount;
                    }

                    await Navigation.PushModalAsync(new NewsFeedDetailPage(commentNewsFeed, commentNewsFeedTapped.Id), true);
                    break;
                case NotificationCenterEnum.CommentAnniversary:
                    var commentNewsFeedBirthdayTapped = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterBaseItemModel>(model.NotificationRaw);
                    if (!App.DranoLixApiClient.GetCommentIsActive(commentNewsFeedBirthdayTapped.Id).Data)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.CommentNotFound, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }
                    relatedId = App.DranoLixApiClient.GetRelatedIdFromCommentId(commentNewsFeedBirthdayTapped.Id).Data;
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, relatedId, ((int)model.Type).ToString()); });

                    App.DranoLixApiClient.AddNewsFeedBirthdayViewCount(relatedId);
                    var newsFeedBirthday = App.DranoLixApiClient.GetNewsFeedBirthdayLocalizedByDate(relatedId).Data;

                    // Birthday items are matched by the Anniversary type and by release date, not
                    // by id.
                    var indexBirthday = App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList().FindIndex(x => x.Type == NewsFeedType.Anniversary && x.ReleaseDate == newsFeedBirthday.ReleaseDate);
                    if (indexBirthday > -1)
                    {
                        App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[indexBirthday].ViewCount = newsFeedBirthday.ViewCount;
                        App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[indexBirthday].LikeCount = newsFeedBirthday.LikeCount;
                    }

                    await Navigation.PushModalAsync(new NewsFeedDetailPage(newsFeedBirthday, commentNewsFeedBirthdayTapped.Id), true);
                    break;
                case NotificationCenterEnum.Paystub:
                    var paystub = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterPaystubItemModel>(model.NotificationRaw);
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, paystub.DateKey, ((int)model.Type).ToString()); });
                    // Opens the paystub calendar at the date converted from the payload's DateKey.
                    await Navigation.PushModalAsync(new Profile.Calendar.CalendarPage(CalendarTypeEnum.PayStub, DateTimeHelper.ConvertFromDateKey(paystub.DateKey)));
                    break;
                case NotificationCenterEnum.AvailabilitySaturday:
                    // No payload is read for this type: today's date key is logged and the
                    // calendar opens at today.
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, DateTimeHelper.ConvertToDateKey(DateTime.Now.Date), ((int)model.Type).ToString()); });
                    await Navigation.PushModalAsync(new Profile.Calendar.CalendarPage(CalendarTypeEnum.AvailabilitySaturday, DateTime.Now.Date));
                    break;
                case NotificationCenterEnum.Content:
                    // The same mandatory-content gate as the CommentContent case.
                    if (App.DranoLixApiClient.GetMandatoryContents().Data.Length > 0)
                    {
                        await Navigation.PushModalAsync(new MandatoryContentPage(), true);
                    }
                    else
                    {
                        // This payload model carries both the content id and the CategoryEnum that
                        // FormationDetail needs, so no category lookup is made here.
                        var notificationContent = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterContentItemModel>(model.NotificationRaw);
                        _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, notificationContent.Id, ((int)model.Type).ToString()); });

                        await Navigation.PushModalAsync(new FormationDetail(notificationContent.Id, notificationContent.CategoryEnum));
                    }
                    break;
                case NotificationCenterEnum.Message:
                    var notificationMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterMessageItemModel>(model.NotificationRaw);
                    var message = App.DranoLixApiClient.GetMessage(notificationMessage.Id).Data;
                    // Logs the id of the fetched message, not the id taken from the payload.
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, message.Id, ((int)model.Type).ToString()); });

                    await Navigation.PushModalAsync(new Profile.MessageDetailPage(message));
                    break;
                case NotificationCenterEnum.Event:
                    var eventId = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterBaseItemModel>(model.NotificationRaw).Id;
                    var eventModel = App.DranoLixApiClient.GetEvent(eventId).Data;
                    // The detail string adds a video flag after a pipe. For an enum value of 7, an
                    // event with a non-empty VideoUrl logs "7|1" and one without logs "7|0".
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, eventId, ((int)model.Type).ToString() + "|" + (string.IsNullOrEmpty(eventModel.VideoUrl) ? "0" : "1")); });

                    await Navigation.PushModalAsync(new EventDetail(eventModel));
                    break;
                case NotificationCenterEnum.Survey:
                    var surveyId = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterBaseItemModel>(model.NotificationRaw).Id;
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, surveyId, ((int)model.Type).ToString()); });

                    await Navigation.PushModalAsync(new NewsFeed.SurveyDetailPage(surveyId));
                    break;
                case NotificationCenterEnum.NewAssignation:
                    var assignationNotificationModel = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterAssignationItemModel>(model.NotificationRaw);
                    var dispatch = App.DranoLixApiClient.GetDispatch(assignationNotificationModel.DispatchNumber).Data;
                    // No entity id is logged; the dispatch number goes in the detail string after
                    // the type.
                    _ = System.Threading.Tasks.Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.Notification, null, ((int)model.Type).ToString() + "|" + dispatch.DispatchNumber); });

                    // Opens the schedule calendar at the dispatch's project date.
                    await Navigation.PushModalAsync(new Profile.Calendar.CalendarPage(CalendarTypeEnum.Schedule, dispatch.ProjectDate));
                    break;
            }

            // A type with no case reaches here directly, so tapping it only clears the flag.
            isTapped = false;
        }

        private void NotificationListView_OnSwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            // Stores the swiped row's index for the delete button's handler.
            itemIndex = e.ItemIndex;
        }

        private void NotificationListView_OnSwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            // Clearing the index when a swipe starts means a delete during a new swipe finds -1
            // and can't act on the row swiped before.
            itemIndex = -1;
        }
    }
}
