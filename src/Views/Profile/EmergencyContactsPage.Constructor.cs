/*
 * Constructs a Xamarin.Forms content page whose controls are declared in XAML markup compiled at
 * build time.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ServiceModel;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyContactsPage : ContentPage
    {
        public EmergencyContactsPage()
        {
            // This builds the XAML-declared controls; named elements stay null until it returns,
            // so it must run first.
            InitializeComponent();
        }
    }
}
