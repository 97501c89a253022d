using FFImageLoading.Svg.Forms;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Profile\\RankingPage.xaml")]
    public partial class RankingPage : ContentPage
    {
    }
}
