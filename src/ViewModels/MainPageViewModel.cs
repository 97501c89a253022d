/*
 * Holds the badge counts shown on the main page and turns them into two display strings. Each
 * counter setter stores its value, recomputes the matching badge and then raises its own change
 * notification. The message, dispatch, Saturday availability, card and approbation values feed
 * NbAlert, while the new-version flag and notification-center count feed NbMenuAlert. A badge
 * string is empty when its total is zero, so no badge shows, and holds the number otherwise.
 */
using Newtonsoft.Json;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Xamarin.Forms;
using Syncfusion.DataSource.Extensions;

namespace Pelberia.Mobile.ViewModels
{
    public class MainPageViewModel : BaseViewModel
    {
        private int _cardAlertCount;

        private bool _hasApprobationAlert;

        private int _nbAvailabilitySaturday;

        private int _nbDispatchNotRead;

        private int _nbMessage;

        private bool _newVersion;
        private int _tabMenuSelected;
        private int _nbNotificationCenter;

        /// <summary>
        /// Both start empty, so the badges stay hidden until a counter is set.
        /// </summary>
        private string _nbAlert = string.Empty;
        private string _nbMenuAlert = string.Empty;

        public MainPageViewModel()
        {

        }
        #region properties
        /// <summary>
        /// Plain flag without change notification.
        /// </summary>
        public bool AppIsLoaded { get; set; }

        public int CardAlertCount
        {
            get => _cardAlertCount;
            set
            {
                _cardAlertCount = value;
                // Called after the field is written, because SetNbAlert reads the property and
                // must see the new value.
                SetNbAlert();
                OnPropertyChanged(nameof(CardAlertCount));
            }
        }

        public bool HasApprobationAlert
        {
            get => _hasApprobationAlert;
            set
            {
                _hasApprobationAlert = value;
                SetNbAlert();
                OnPropertyChanged(nameof(HasApprobationAlert));
            }
        }

        public string NbAlert
        {
            get => _nbAlert;
            set
            {
                _nbAlert = value;
                OnPropertyChanged(nameof(NbAlert));
            }
        }

        public int NbAvailabilitySaturday
        {
            get => _nbAvailabilitySaturday;
            set
            {
                _nbAvailabilitySaturday = value;
                SetNbAlert();
                OnPropertyChanged(nameof(NbAvailabilitySaturday));
            }
        }

        public int NbDispatchNotRead
        {
            get => _nbDispatchNotRead;
            set
            {
                _nbDispatchNotRead = value;
                SetNbAlert();
                OnPropertyChanged(nameof(NbDispatchNotRead));
            }
        }

        public string NbMenuAlert
        {
            get => _nbMenuAlert;
            set
            {
                _nbMenuAlert = value;
                OnPropertyChanged(nameof(NbMenuAlert));
            }
        }

        public int NbMessage
        {
            get => _nbMessage;
            set
            {
                _nbMessage = value;
                SetNbAlert();
                OnPropertyChanged(nameof(NbMessage));
            }
        }

        public int NbNotificationCenter
        {
            get => _nbNotificationCenter;
            set
            {
                _nbNotificationCenter = value;
                // Only the menu badge depends on this count, so NbAlert stays unchanged.
                SetNbMenuAlert();
                OnPropertyChanged(nameof(NbNotificationCenter));
            }
        }

        public NewsFeedViewModel NewsFeedViewModel { get; set; }

        public bool NewVersion
        {
            get => _newVersion;
            set
            {
                _newVersion = value;
                SetNbMenuAlert();
                OnPropertyChanged(nameof(NewVersion));
            }
        }

        public int TabMenuSelected
        {
            get => _tabMenuSelected;
            set
            {
                _tabMenuSelected = value;
                NotifyPropertyChanged(nameof(TabMenuSelected));
            }
        }
        #endregion

        #region method
        private void SetNbAlert()
        {
            // Example: 2 messages, 1 unread dispatch, no Saturday availability, no card alerts and
            // an approbation alert give 2+1+0+0+1 = 4, shown as "4".
            var result = NbMessage + NbDispatchNotRead + NbAvailabilitySaturday + CardAlertCount + (HasApprobationAlert ? 1 : 0);
            NbAlert = result == 0 ? string.Empty : result.ToString();
        }

        private void SetNbMenuAlert()
        {
            // A pending new version counts as one item; with 3 notification-center items the menu
            // badge reads "4", and with neither it is empty.
            var result = (NewVersion ? 1 : 0);
            result += NbNotificationCenter;
            NbMenuAlert = result == 0 ? string.Empty : result.ToString();
        }
        #endregion
    }
}
