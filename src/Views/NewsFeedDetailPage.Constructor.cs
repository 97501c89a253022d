/*
 * Builds the news feed detail page's view by loading its XAML-defined layout in the parameterless
 * constructor.
 */
using System.Web;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Pelberia.Data;
using Pelberia.Data.Models;
using Pelberia.Data.Services;

namespace Pelberia.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsFeedDetailPage : ContentPage
    {
        public NewsFeedDetailPage()
        {
            // Creates the XAML-declared elements; named controls stay null until this call runs.
            InitializeComponent();
        }
    }
}
