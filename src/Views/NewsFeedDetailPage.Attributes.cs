#pragma warning disable IDE1006

namespace Pelberia.Mobile.Views {
  using Pelberia.Mobile.Models;

  [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
  [global::Xamarin.Forms.Xaml.XamlFilePath("Views\\NewsFeed\\NewsFeedDetailPage.xaml")]
  public partial class NewsFeedDetailPage : global::Xamarin.Forms.ContentPage {
  }
}
