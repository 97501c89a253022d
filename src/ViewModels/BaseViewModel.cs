/*
 * Adds the busy flag and page title that view models bind to. Both go through SetProperty, so
 * assigning an equal value raises no change notification.
 */
namespace Pelberia.Mobile.ViewModels
{
    public class BaseViewModel : BaseModel
    {
        public BaseViewModel()
        {
        }
        
        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
    }
}
