/*
 * Defines a survey detail page whose layout comes entirely from its compiled XAML.
 */
using Pelberia.Mobile.Helper;
using Pelberia.Mobile.Model;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyDetailPage : ContentPage
    {
        public SurveyDetailPage()
        {
            // Builds the XAML-declared controls, which must exist before any member uses them.
            InitializeComponent();
        }
    }
}
