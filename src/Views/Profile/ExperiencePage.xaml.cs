/*
 * Builds a XAML-compiled page whose bindings read from an ExperienceViewModel created for the user
 * passed in.
 */
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExperiencePage : ContentPage
    {
        public ExperiencePage(User user)
        {
            InitializeComponent();
            // Set after InitializeComponent so the loaded elements inherit this context from the
            // page.
            BindingContext = new ExperienceViewModel(user);
        }
    }
}
