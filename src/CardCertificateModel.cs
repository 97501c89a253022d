/*
 * Card or certificate menu entry with a name, a command and a color. Only ColorValue raises a
 * change notification, so AlertCount, Command and Name keep the values a binding first read.
 */
using System.Windows.Input;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class CardCertificateModel : BaseViewModel
    {
        private Color colorValue;
        public int AlertCount { get; set; }

        public Color ColorValue
        {
            get => colorValue;
            set
            {
                colorValue = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand Command { get; set; }
        public string Name { get; set; }
    }
}
