/*
 * A Xamarin.Forms content page whose constructor only loads the layout defined in its compiled
 * XAML.
 */
using Pelberia.Mobile.Common.Statics;
using Pelberia.Mobile.Helpers.Extensions;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services.Api;

using Syncfusion.ListView.XForms;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Formations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamPage : ContentPage
    {
        public ExamPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
