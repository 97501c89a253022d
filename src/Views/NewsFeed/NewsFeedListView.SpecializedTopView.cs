using Newtonsoft.Json.Linq;
using Pelberia.Mobile.Extensions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Resources;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.Services.Network;
using Pelberia.Mobile.Services.Server;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
        /// <summary>
        /// With no default value given, the property starts false, and the callback fires only when
        /// the value actually changes.
        /// </summary>
        public static readonly BindableProperty UsesSpecializedTopViewProperty = BindableProperty.Create(propertyName: "UsesSpecializedTopView", returnType: typeof(bool), declaringType: typeof(NewsFeedListView), defaultBindingMode: BindingMode.Default, propertyChanged: (bindable, oldVal, newVal) =>
        {
            if (bindable is NewsFeedListView newsFeedListView)
            {
                if (newVal is bool val)
                { 
                    // Both branches assume the first child of bottomView is an Image; any other
                    // first child makes the cast null.
                    if (val)
                    {
                        newsFeedListView.topView.IsVisible = false;

                        (newsFeedListView.bottomView.Children[0] as Image).Source = "copyright_logo.png";
                    }
                    else
                    {
                        newsFeedListView.topView.IsVisible = true;

                        (newsFeedListView.bottomView.Children[0] as Image).Source = "crest.png";
                    }
                }
            }
        });
    }
}
