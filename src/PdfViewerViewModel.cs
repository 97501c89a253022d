/*
 * Holds the password for the PDF viewer and notifies bindings whenever it changes.
 */
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class PdfViewerViewModel : BaseViewModel
    {
        private string password;

        public string Password
        {
            get => this.password;
            set
            {
                this.password = value;
                this.NotifyPropertyChanged();
            }
        }
    }
}
