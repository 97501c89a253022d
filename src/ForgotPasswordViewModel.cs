/*
 * Backs a forgot-password form that offers delivery by SMS or email. The constructor adds the two
 * options with SMS checked. SendNewPassword sends the username and the checked option to the API,
 * then sets Title and Message to success or error text.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        private bool enabledButton;
        private string message;
        private string title;
        private string username;

        public ForgotPasswordViewModel()
        {
            SendingTypes = new ObservableCollection<NewPasswordSendingTypeModel>();
            // SMS starts checked, so a checked option exists before the user changes anything.
            SendingTypes.Add(new NewPasswordSendingTypeModel { IsChecked = true, Label = "SMS", SendingType = SendNewPasswordEnum.TextMessage });
            SendingTypes.Add(new NewPasswordSendingTypeModel { IsChecked = false, Label = Mobile.Properties.Resources.Email, SendingType = SendNewPasswordEnum.Email });
        }

        public bool EnabledButton
        {
            get => enabledButton;
            set
            {
                enabledButton = value;
                NotifyPropertyChanged(nameof(EnabledButton));
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                NotifyPropertyChanged(nameof(Message));
            }
        }

        public ObservableCollection<NewPasswordSendingTypeModel> SendingTypes { get; set; }
        public string Title
        {
            get => title;
            set
            {
                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }
        public string Username
        {
            get => username;
            set
            {
                username = value;
                NotifyPropertyChanged(nameof(Username));
            }
        }

        public void SendNewPassword()
        {
            Message = string.Empty;
            // Takes the first checked option in list order, so SMS wins if both are checked.
            var sendingType = SendingTypes.FirstOrDefault(x => x.IsChecked).SendingType;
            var result = App.DranoLixApiClient.SendNewPassword(Username, sendingType);
            // On success the localized prefix matching the delivery type is followed by a newline
            // and the text returned in result.Data.
            if (result.Result == Result.Success)
            {
                Title = Mobile.Properties.Resources.NewPasswordSent;
                if (sendingType == SendNewPasswordEnum.Email)
                {
                    Message = Mobile.Properties.Resources.EmailSentTo + System.Environment.NewLine + result.Data;
                }
                else
                {
                    Message = Mobile.Properties.Resources.SmsSentTo + System.Environment.NewLine + result.Data;
                }
            }
            else
            {
                // Any non-success result shows the same generic error text.
                Title = Mobile.Properties.Resources.Error;
                Message = Mobile.Properties.Resources.NewPasswordProblem;
            }
        }
    }
}
