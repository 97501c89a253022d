using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Pelberia.Mobile.ViewModels;

using Syncfusion.SfPdfViewer.XForms;
using Xamarin.CommunityToolkit.UI.Views;
using Pelberia.Mobile.Models;
using Xamarin.Forms.PancakeView;

using Syncfusion.ListView.XForms;



namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UITestPage : ContentPage
    {
        // This is a View that uses the view model data for it's binding context.  (Not the best practice)
        private readonly UITestViewModel viewModel = new UITestViewModel();
        public UITestPage()
        {
            InitializeComponent();

            BindingContext = viewModel;
        }
    }
}
