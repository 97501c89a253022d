/*
 * Gives the XAML-compiled page a typed view of its binding context and builds its components when
 * constructed.
 */
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormationDetail : ContentPage
    {
        /// <summary>
        /// Returns null while BindingContext is unset or holds another type.
        /// </summary>
        public FormationDetailViewModel ViewModel => BindingContext as FormationDetailViewModel;

        public FormationDetail()
        {
            InitializeComponent();
        }
    }
}
