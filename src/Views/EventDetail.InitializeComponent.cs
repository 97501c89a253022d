/*
 * Loads the page layout from XAML, then caches named elements in fields.
 */
namespace Pelberia.Mobile.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Event\\EventDetail.xaml")]
    public partial class EventDetail : global::Xamarin.Forms.ContentPage {
        
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(EventDetail));
            this.imageUrl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imageUrl");
            this.rowDefVideo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.RowDefinition>(this, "rowDefVideo");
            this.rowDefContactName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.RowDefinition>(this, "rowDefContactName");
            this.rowDefContactPhone = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.RowDefinition>(this, "rowDefContactPhone");
            this.VideoPlayerContainer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::UXDivers.Grial.VideoPlayerContainer>(this, "VideoPlayerContainer");
            this.VideoPlayer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::UXDivers.Grial.VideoPlayer>(this, "VideoPlayer");
            this.lblDeadline = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblDeadline");
            this.lblDeadlineExpired = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblDeadlineExpired");
            this.lblAlreadyAnswered = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblAlreadyAnswered");
            this.lblThankYou = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblThankYou");
            this.sfListViewQuestions = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "sfListViewQuestions");
            this.listSuggestForFakePopup = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "listSuggestForFakePopup");
        }
    }
}
