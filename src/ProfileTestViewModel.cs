/*
 * Holds the current user's profile for display, together with the badge counts and alerts shown
 * around it. The constructor copies and trims the user's fields from App.CurrentUser. For users in
 * an admin job category, except one specific username, it also fetches the immediate superior. The
 * refresh methods each call the API and set a local property. When App.ViewModel exists, they also
 * copy the same value onto it so both stay in step. NbCalendarMenuItems is derived: it is
 * recomputed whenever either of its two parts is set.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;

namespace Pelberia.Mobile
{
    public class ProfileTestViewModel : ViewModels.BaseViewModel
    {
        private string absenceDateEndFormatted;
        private string absenceDateStartFormatted;
        private string absenceReason;
        private bool absenceVisible;
        private int cardAlertCount;
        private bool hasApprobationAlert;
        private bool hasInvalidCCQCard;
        private bool hasProfilePicture;
        private int nbAvailabilitySaturday;
        private int nbCalendarMenuItems;
        private ObservableCollection<string> pictures;
        private string profilePicture;
        public ProfileTestViewModel()
        {
            ProfileImage = App.BaseImageUrl + "ProfileImage16.png";
            Pictures = new ObservableCollection<string>();
            // The first and last names are joined with a space before being passed to
            // string.Format, so the call receives no extra arguments.
            ProfileName = string.Format(App.CurrentUser.FirstName + " " + App.CurrentUser.LastName);
            Username = App.CurrentUser.Username;
            // The null-conditional Trim leaves a field null when the user has no value for it,
            // instead of throwing.
            Address = App.CurrentUser.Address?.Trim();
            City = App.CurrentUser.City?.Trim();
            PostalCode = App.CurrentUser.PostalCode?.Trim();
            CellPhone = App.CurrentUser.CellPhone?.Trim();
            PersonalEmail = App.CurrentUser.PersonelEmail?.Trim();
            JobCategory = App.CurrentUser.JobCategory?.Trim();
            JobName = App.CurrentUser.JobName?.Trim();
            PostName = App.CurrentUser.PostName?.Trim();
            HasProfilePicture = App.CurrentUser.HasProfilePicture;
            if (App.CurrentUser.Username != "00007" && App.CurrentUser.JobCategoryIsAdmin)
            {
                // A null result or null Data gives a null superior, and the fallback below then
                // applies.
                ImmediateSuperior = App.DranoLixApiClient.GetImmediateSuperior()?.Data?.ImmediateSuperior;
                if (string.IsNullOrEmpty(ImmediateSuperior))
                {
                    // Null and empty superiors both show the localized not-found text, so the
                    // displayed value is never blank.
                    ImmediateSuperior = Resources.SuperiorNotFound;
                }
                ShowImmediateSuperior = true;
            }
            else
            {
                ShowImmediateSuperior = false;
            }
        }
        public ICommand AbsenceCommand { get; set; }
        public string AbsenceDateEndFormatted
        {
            get
            {
                return absenceDateEndFormatted;
            }
            set
            {
                absenceDateEndFormatted = value;
                NotifyPropertyChanged(nameof(AbsenceDateEndFormatted));
            }
        }
        public string AbsenceDateStartFormatted
        {
            get
            {
                return absenceDateStartFormatted;
            }
            set
            {
                absenceDateStartFormatted = value;
                NotifyPropertyChanged(nameof(AbsenceDateStartFormatted));
            }
        }
        public string AbsenceReason
        {
            get
            {
                return absenceReason;
            }
            set
            {
                absenceReason = value;
                NotifyPropertyChanged(nameof(AbsenceReason));
            }
        }
        public bool AbsenceVisible
        {
            get
            {
                return absenceVisible;
            }
            set
            {
                absenceVisible = value;
                NotifyPropertyChanged(nameof(AbsenceVisible));
            }
        }
        public string Address { get; set; }
        public Command CalendarMenuCommand { get; set; }
        public int CardAlertCount
        {
            get
            {
                return cardAlertCount;
            }
            set
            {
                cardAlertCount = value;
                NotifyPropertyChanged(nameof(CardAlertCount));
            }
        }
        public Command CardsSkillsCommand { get; set; }
        public string CellPhone { get; set; }
        public string City { get; set; }
        public Command ExperienceCommand { get; set; }
        public bool HasApprobationAlert
        {
            get
            {
                return hasApprobationAlert;
            }
            set
            {
                hasApprobationAlert = value;
                NotifyPropertyChanged(nameof(HasApprobationAlert));
            }
        }
        public bool HasInvalidCCQCard
        {
            get
            {
                return hasInvalidCCQCard;
            }
            set
            {
                hasInvalidCCQCard = value;
                OnPropertyChanged(nameof(HasInvalidCCQCard));
            }
        }

        public bool HasProfilePicture
        {
            get
            {
                return hasProfilePicture;
            }
            set
            {
                hasProfilePicture = value;
                // The picture address is rebuilt from the username on every set, whatever the
                // flag's value. Setting the flag false still leaves ProfilePicture pointing at
                // that user's image.
                ProfilePicture = "https://profile-storage.example/profile-picture/" + App.CurrentUser.Username + ".jpg";
                NotifyPropertyChanged(nameof(HasProfilePicture));
            }
        }
        public string ImmediateSuperior { get; set; }
        public string JobCategory { get; set; }
        public string JobName { get; set; }
        public Command MessageBoxCommand { get; set; }
        public int NbAvailabilitySaturday
        {
            get
            {
                return nbAvailabilitySaturday;
            }
            set
            {
                nbAvailabilitySaturday = value;
                // Keeps the calendar badge equal to the sum of its parts. For example, one
                // unanswered Saturday alert and three unread dispatches give four.
                NbCalendarMenuItems = NbAvailabilitySaturday + NbDispatchNotRead;
                OnPropertyChanged(nameof(NbAvailabilitySaturday));
            }
        }
        public int NbCalendarMenuItems
        {
            get
            {
                return nbCalendarMenuItems;
            }
            set
            {
                nbCalendarMenuItems = value;
                OnPropertyChanged(nameof(NbCalendarMenuItems));
            }
        }
        public int NbDispatchNotRead
        {
            get
            {
                return nbDispatchNotRead;
            }
            set
            {
                nbDispatchNotRead = value;
                // Same recomputation as in NbAvailabilitySaturday, so the order in which the two
                // counts are set does not matter for the final total.
                NbCalendarMenuItems = NbAvailabilitySaturday + NbDispatchNotRead;
                OnPropertyChanged(nameof(NbDispatchNotRead));
            }
        }
        public int NbMessage
        {
            get
            {
                return nbMessage;
            }
            set
            {
                nbMessage = value;
                OnPropertyChanged(nameof(NbMessage));
            }
        }
        public Command PersonalDataModificationCommand { get; set; }
        public string PersonalEmail { get; set; }
        public Command PersonInChargeMenuCommand { get; set; }
        public ObservableCollection<string> Pictures
        {
            get
            {
                return pictures;
            }
            set
            {
                pictures = value;
                OnPropertyChanged(nameof(Pictures));
            }
        }
        public string PostalCode { get; set; }
        public string PostName { get; set; }
        public string ProfileImage { get; set; }
        public string ProfileName { get; set; }
        public string ProfilePicture
        {
            get
            {
                return profilePicture;
            }
            set
            {
                profilePicture = value;
                NotifyPropertyChanged(nameof(ProfilePicture));
            }
        }
        public Command QrCodeCommand { get; set; }
        public Command RankingCommand { get; set; }
        public bool ShowImmediateSuperior { get; set; }
        public string Username { get; }
        /// <summary>
        /// Private auto-properties serve as backing stores for NbDispatchNotRead and NbMessage.
        /// </summary>
        int nbDispatchNotRead { get; set; }
        int nbMessage { get; set; }
        public void GetAbsence()
        {
            AbsenceModel model = App.DranoLixApiClient.GetAbsence(App.CurrentUser.Username, DateTime.Now.ConvertToDateKey()).Data;
            // With no absence, the reason and both dates are cleared and the panel is hidden, so
            // nothing is left over from an earlier call.
            if (model == null)
            {
                AbsenceVisible = false;
                AbsenceDateStartFormatted = string.Empty;
                AbsenceDateEndFormatted = string.Empty;
                AbsenceReason = string.Empty;
            }
            else
            {
                // A missing start or end date key is shown as "-" instead of a date.
                AbsenceDateStartFormatted = model.DateKeyStart.HasValue ? model.DateKeyStart.Value.ConvertFromDateKey().ToString("yyyy-MM-dd") : "-";
                AbsenceDateEndFormatted = model.DateKeyEnd.HasValue ? model.DateKeyEnd.Value.ConvertFromDateKey().ToString("yyyy-MM-dd") : "-";
                AbsenceReason = model.Reason;
                AbsenceVisible = true;
            }
        }

        public void RefreshAvailabilitySaturdayAlertCount()
        {
            // Users outside the site job category always get zero. Site users get one alert unless
            // the call succeeds and reports that they answered.
            int alertsCount = 0;
            if (App.CurrentUser.JobCategoryIsSite)
            {
                ResultData<bool> result = App.DranoLixApiClient.GetIfHasAnsweredAfterNotificationAvailabilitySaturday(App.CurrentUser.Username);
                // A failed call counts as not answered, so the alert shows when the answer cannot
                // be confirmed.
                alertsCount = result.Result == Result.Success && result.Data ? 0 : 1;
            }

            NbAvailabilitySaturday = alertsCount;
            if (App.ViewModel != null)
            {
                App.ViewModel.NbAvailabilitySaturday = alertsCount;
            }
        }
        public void NbDispathNotViewLabel()
        {
            ResultData<int> result = App.DranoLixApiClient.GetDispatchNotViewCount();
            if (result.Result != Result.Success)
            {
                // On failure the method returns before setting anything, so both this view model
                // and App.ViewModel keep their previous counts.
                return;
            }
            int count = result.Data;
            NbDispatchNotRead = count;
            if (App.ViewModel != null)
            {
                App.ViewModel.NbDispatchNotRead = count;
            }
        }

        public void NbMessageLabel()
        {
            // App.CurrentUser?.Username sends a null username when there is no current user.
            MultipleResultData<ReadMessageModel> result = App.DranoLixApiClient.GetAllMessages(username: App.CurrentUser?.Username);
            if (result.Result != Result.Success)
            {
                return;
            }
            // Unread means ReadOn is null. Read messages are not counted.
            int nbMessage = result.Data.Count(x => x.ReadOn == null);
            NbMessage = nbMessage;
            if (App.ViewModel != null)
            {
                App.ViewModel.NbMessage = nbMessage;
            }
        }

        public void SetCardAlertCount()
        {
            // The count stays zero for non-site users and when the card call fails, so any earlier
            // alert count is overwritten with zero.
            int count = 0;
            if (App.CurrentUser.JobCategoryIsSite)
            {
                MultipleResultData<Pelberia.Mobile.Models.CardWithAlertModel> apiResult = App.DranoLixApiClient.GetAllCardsWithAlert();
                if (apiResult.Result == Result.Success)
                {
                    count = apiResult.Data.ToList().FindAll(x => x.HasAlert).Count;
                }
            }

            if (App.ViewModel != null)
            {
                App.ViewModel.CardAlertCount = count;
            }
            CardAlertCount = count;
        }

        public void SetHasApprobationAlert()
        {
            // Unlike the same method in PersonInChargeMenuViewModel, a failed call here resets the
            // alert to false rather than keeping the old value.
            bool hasAlert = false;
            ResultData<int> result = App.DranoLixApiClient.GetHoursWorkedApprobationAlertCount();
            if (result.Result == Result.Success)
            {
                hasAlert = result.Data > 0;
            }
            if (App.ViewModel != null)
            {
                App.ViewModel.HasApprobationAlert = hasAlert;
            }
            HasApprobationAlert = hasAlert;
        }
    }
}
