/*
 * Exposes one bindable flag, IsEnableButton, which starts false and raises a change notification
 * whenever it is set.
 */
namespace Pelberia.Mobile.ViewModels
{
    public class T4ReadViewModel : BaseViewModel
    {
        public T4ReadViewModel()
        {
        }
        private bool isEnableButton;

        public bool IsEnableButton
        {
            get => isEnableButton;
            set
            {
                isEnableButton = value;
                NotifyPropertyChanged(nameof(IsEnableButton));
            }
        }
    }
}
