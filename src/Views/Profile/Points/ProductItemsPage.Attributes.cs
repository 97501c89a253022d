using Plugin.SimpleLogger;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels.Profile.ProductSales;
using Pelberia.Mobile.Views.Profile.Activities;
using Pelberia.Mobile.Views.Profile.Contacts;
using Pelberia.Mobile.Views.Profile.Identity.Notary;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.Views.Products;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Pelberia.Mobile.Constants;


namespace Pelberia.Mobile.Views.Profile.Points
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductItemsPage : ContentPage
    {
    }
}
