/*
 * Exposes the menu's state for binding: the notification-center count, whether a new app version
 * exists and whether it is a beta, plus one Command slot for each menu entry. The commands are
 * settable properties without change notification, and none is assigned in this class, so a
 * binding sees a command only if it is set before the binding reads it.
 */
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Views;
using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        private int _nbNotificationCenter;
        private bool _newVersionAvailable;
        private bool _newVersionIsBeta;

        public Command CurfewLetterCommand { get; set; }
        public Command DocumentsCommand { get; set; }
        public Command DownloadAppCommand { get; set; }
        public Command FaqCommand { get; set; }

        /// <summary>
        /// Evaluated on every read from the running platform, so it needs no backing field or
        /// notification.
        /// </summary>
        public bool IsIOS { get => Device.RuntimePlatform == Device.iOS; }

        public Command JobsCommand { get; set; }
        public int NbNotificationCenter
        {
            get => _nbNotificationCenter;
            set
            {
                _nbNotificationCenter = value;
                NotifyPropertyChanged(nameof(NbNotificationCenter));
            }
        }

        public bool NewVersionAvailable
        {
            get => _newVersionAvailable;
            set
            {
                _newVersionAvailable = value;
                NotifyPropertyChanged(nameof(NewVersionAvailable));
            }
        }

        public bool NewVersionIsBeta
        {
            get => _newVersionIsBeta;
            set
            {
                _newVersionIsBeta = value;
                NotifyPropertyChanged(nameof(NewVersionIsBeta));
            }
        }

        public Command NotificationCenterCommand { get; set; }
        public Command OfficeContactCommand { get; set; }
        public Command QuestionCommentCommand { get; set; }

        public Command SettingsCommand { get; set; }
        public Command StatisticsCommand { get; set; }
        public Command StoreCommand { get; set; }
        public Command TestUICommand { get; set; }
    }
}
