/*
 * Builds the header template for a list in the punch view. It is a three-column grid whose two
 * star-sized columns hold centered, translated "Start" and "End" labels.
 */
using Pelberia.Mobile.ViewModels.Profile;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
    public partial class PunchView : PancakeView
    {
        private static DataTemplate CreateStartEndHeaderTemplate()
        {
            // This lambda runs each time the template is instantiated, so each header gets its own
            // grid and labels rather than sharing instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    HeightRequest = 40d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                grid.Children.Add(CreateHeaderLabel("Start", 0));
                grid.Children.Add(CreateHeaderLabel("End", 1));

                return grid;
            });
        }

        private static Label CreateHeaderLabel(string textKey, int column)
        {
            // Text is resolved by calling the translation extension directly, so textKey is a
            // translation key. The font indexer throws if "Montserrat-Medium" is missing from
            // application resources.
            var label = new Label
            {
                Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 18d,
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"]
            };
            // A dynamic resource binding means later changes to "LabelItemColor" recolor existing
            // headers.
            label.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
            Grid.SetColumn(label, column);
            return label;
        }
    }
}
