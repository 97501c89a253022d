/*
 * Loads the users of one concrete pouring once, at construction. It also exposes a phone number
 * and three commands, which other code assigns and uses.
 */
using System.Windows.Input;

namespace Pelberia.Mobile
{
    public class ConcretePouringUsersViewModel : ViewModels.BaseViewModel
    {
        private string currentPhoneNumber;

        public ConcretePouringUsersViewModel(int concretePouringId)
        {
            // The API call runs synchronously in the constructor, so Users is filled before the
            // view model is handed out.
            Users = App.DranoLixApiClient.GetConcretePouringUsers(concretePouringId).Data;
        }

        public string CurrentPhoneNumber { get => currentPhoneNumber; set => SetProperty(ref currentPhoneNumber, value); }
        public ICommand OpenPopupCommand { get; set; }
        public ICommand PhoneCallCommand { get; set; }
        public ICommand SmsCallCommand { get; set; }
        public ConcretePouringUserModel[] Users { get; set; }
    }
}
