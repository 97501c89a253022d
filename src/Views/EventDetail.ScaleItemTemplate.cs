/*
 * Builds the item template for a scale of selectable values and finds the resources it needs. Each
 * item is a centered 30-unit-high StackLayout whose width comes from the item's WidthDevice and
 * whose background comes from IsSelected through a converter resource. A centered Label shows
 * Value, and a tap on the layout goes to ScaleTapGestureRecognizer_OnTapped with the item as its
 * parameter. Resource keys are looked up in the page's resources first and then in the
 * application's.
 */
using Microsoft.IdentityModel.Tokens;
using Plugin.SimpleLogger;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.Services;
using Button = Xamarin.Forms.Button;
using Grid = Xamarin.Forms.Grid;
using StackLayout = Xamarin.Forms.StackLayout;

namespace Pelberia.Mobile.Views
{
    public partial class EventDetail
    {
        private DataTemplate CreateScaleItemTemplate()
        {
            // The factory runs once for each rendered item, so every item gets its own layout,
            // gesture recognizer and label.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    HeightRequest = 30d,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                itemLayout.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)LookupStaticResource("BackgroundColorSelectedScaleConverter")));
                itemLayout.SetBinding(VisualElement.WidthRequestProperty, new Binding("WidthDevice"));

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += ScaleTapGestureRecognizer_OnTapped;
                // Binding to "." makes the whole bound item the command parameter, which the
                // Tapped handler reads from TappedEventArgs.Parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemLayout.GestureRecognizers.Add(tapGestureRecognizer);

                var valueLabel = new Label
                {
                    FontSize = 16d,
                    FontFamily = LookupStaticResource("Montserrat-Medium") as string,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.FromRgb(5, 5, 5)
                };
                valueLabel.SetBinding(Label.TextProperty, new Binding("Value"));
                itemLayout.Children.Add(valueLabel);

                return itemLayout;
            });
        }

        private object LookupStaticResource(string key)
        {
            // A page entry shadows an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
