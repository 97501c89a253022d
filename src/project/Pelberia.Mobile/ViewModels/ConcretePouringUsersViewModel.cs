using System.Windows.Input;

namespace Pelberia.Mobile
{
    public class ConcretePouringUsersViewModel
    {
        public ConcretePouringUsersViewModel(int concretePouringId)
        {
            Users = App.DranoLixApiClient.GetConcretePouringUsers(concretePouringId).Data;
        }

        public ICommand OpenPopupCommand { get; set; }
        public ICommand PhoneCallCommand { get; set; }
        public ICommand SmsCallCommand { get; set; }
        public ConcretePouringUserModel[] Users { get; set; }
    }
}
