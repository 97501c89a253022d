using System.Web;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using CarouselView.FormsPlugin.Abstractions;
using Pelberia.Data;
using Pelberia.Data.Models;
using Pelberia.Data.Services;
using XamForms.Controls;

namespace Pelberia.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsFeedDetailPage : ContentPage
    {
        public NewsFeedDetailPage()
        {
            InitializeComponent();
        }
    }
}
