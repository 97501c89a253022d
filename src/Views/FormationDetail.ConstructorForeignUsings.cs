/*
 * Builds a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Pelberia.Mobile.HelpersEntities;
using Pelberia.Mobile.ViewModel;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormationDetail : ContentPage
    {
        public FormationDetail()
        {
            // Creates the XAML elements and their named fields, so code must not use them before
            // this call.
            InitializeComponent();
        }

    }
}
