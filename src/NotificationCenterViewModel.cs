/*
 * Loads all notifications from the API and fills each one's Description according to its type,
 * mostly by parsing its NotificationRaw JSON into a type-specific model. It then exposes the list
 * as an observable collection, updates the app-wide unread count and sets the empty-state flag.
 * DeleteMessage removes an item locally and recomputes the flag; it relies on ItemsSourceRefresh
 * having set Notifications first.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Pelberia.Mobile.Models.NotificationCenter;
using Pelberia.Mobile.ViewModels;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class NotificationCenterViewModel : BaseViewModel
    {
        private bool noNotificationAvailable;
        private ObservableCollection<NotificationCenterModel> notifications;
        public bool NoNotificationAvailable
        {
            get => noNotificationAvailable;
            set
            {
                noNotificationAvailable = value;
                NotifyPropertyChanged(nameof(NoNotificationAvailable));
            }
        }

        public ObservableCollection<NotificationCenterModel> Notifications
        {
            get => notifications;
            set
            {
                notifications = value;
                NotifyPropertyChanged(nameof(Notifications));
            }
        }

        /// <summary>
        /// Removes the item only from the local collection; no API call is made here and the
        /// app-wide unread count is left as it is.
        /// </summary>
        public void DeleteMessage(NotificationCenterModel notification)
        {
            Notifications.Remove(notification);
            NoNotificationAvailable = Notifications.Count == 0;
        }

        public void ItemsSourceRefresh()
        {
            var datasource = App.DranoLixApiClient.GetAllNotifications();
            var notificationsViewSource = datasource.Data.ToList();

            foreach (var item in notificationsViewSource)
            {
                // Types not listed in this switch keep the Description received from the API.
                switch (item.Type)
                {
                    // The three comment types share one fixed localized text and do not parse the
                    // raw JSON.
                    case NotificationCenterEnum.CommentContent:
                    case NotificationCenterEnum.CommentNewsFeed:
                    case NotificationCenterEnum.CommentAnniversary:
                        item.Description = Mobile.Properties.Resources.YourNameWasTaggedInAComment;
                        break;

                    case NotificationCenterEnum.NewAssignation:
                        // The assignation, Saturday availability and pay stub types follow the
                        // same pattern: the DateKey from the raw JSON is formatted by the
                        // converter with the "d" parameter and shown as text.
                        var notificationAssignationItem = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterAssignationItemModel>(item.NotificationRaw);
                        item.Description = new DisplayDateFromKeyConverter().Convert(notificationAssignationItem.DateKey, null, "d", null).ToString();
                        break;

                    case NotificationCenterEnum.AvailabilitySaturday:
                        var notificationAvailabilitySaturdayItem = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterAvailabilitySaturdayItemModel>(item.NotificationRaw);
                        item.Description = new DisplayDateFromKeyConverter().Convert(notificationAvailabilitySaturdayItem.DateKey, null, "d", null).ToString();
                        break;

                    case NotificationCenterEnum.Paystub:
                        var notificationPaystubItem = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterPaystubItemModel>(item.NotificationRaw);
                        item.Description = new DisplayDateFromKeyConverter().Convert(notificationPaystubItem.DateKey, null, "d", null).ToString();
                        break;

                    case NotificationCenterEnum.Message:
                        var notificationMessageItem = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterMessageItemModel>(item.NotificationRaw);
                        // Subject and message body are joined with " - ".
                        item.Description = $"{notificationMessageItem.Subject} - {notificationMessageItem.Message}";
                        break;

                    case NotificationCenterEnum.Content:
                        var notificationContentItem = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterContentItemModel>(item.NotificationRaw);
                        // The language is chosen from the lowercased UserLanguage prefix: "en-CA"
                        // gives the English titles, "es" the Spanish ones, and anything else, such
                        // as "de", falls back to French.
                        item.Description = App.GlobalOptions.UserLanguage.ToLower() switch
                        {
                            var locale when locale.StartsWith("en") => $"{notificationContentItem.TrainingTitleEn} - {notificationContentItem.TitleEn}",
                            var locale when locale.StartsWith("es") => $"{notificationContentItem.TrainingTitleEs} - {notificationContentItem.TitleEs}",
                            _ => $"{notificationContentItem.TrainingTitleFr} - {notificationContentItem.TitleFr}"
                        };
                        break;

                    case NotificationCenterEnum.NewsFeed:
                    case NotificationCenterEnum.Event:
                    case NotificationCenterEnum.Survey:
                        // News feed, event and survey items share one base model and show only its
                        // localized title, chosen by the same language rule.
                        var notificationBaseItem = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationCenterBaseItemModel>(item.NotificationRaw);
                        item.Description = App.GlobalOptions.UserLanguage.ToLower() switch
                        {
                            var locale when locale.StartsWith("en") => notificationBaseItem.TitleEn,
                            var locale when locale.StartsWith("es") => notificationBaseItem.TitleEs,
                            _ => notificationBaseItem.TitleFr
                        };
                        break;
                }
            }

            // The collection is built after every Description is set, so the view gets one
            // complete list and one notification.
            Notifications = notificationsViewSource.ToObservableCollection();

            // Counts items whose IsView is false; for example, 5 notifications with 2 viewed give
            // 3.
            App.ViewModel.NbNotificationCenter = notificationsViewSource.Where(x => x.IsView == false).ToList().Count;
            NoNotificationAvailable = notificationsViewSource.Count == 0;
        }
    }
}
