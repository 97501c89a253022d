/*
 * Content page whose constructor only builds its XAML-declared layout, compiled at build time.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringPage : ContentPage
    {
        public ConcretePouringPage()
        {
            // Named controls from the XAML stay null until this runs.
            InitializeComponent();
        }
    }
}
