/*
 * Shows a worker's permanent limitations on a compiled XAML page, whose bindings read from a view
 * model built from the passed worker.
 */
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermanentLimitationPage : ContentPage
    {
        public PermanentLimitationPage(WorkerModel model)
        {
            InitializeComponent();

            BindingContext = new PermanentLimitationViewModel(model);
        }
    }
}
