/*
 * Builds in code the visual tree for one day's entry: a rounded, bordered card around a
 * three-column grid with the day name, a thin divider and the worked time. Each call creates a new
 * tree.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
    public partial class PunchView : Xamarin.Forms.PancakeView.PancakeView
    {
        private sealed class DayTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // The first column takes the leftover width, the second is exactly one unit wide
                // for the divider, and the third fits the worked-time text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var dayLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                    FontSize = 14
                };
                // No source is set, so the path resolves against the BindingContext the card
                // inherits.
                dayLabel.SetBinding(Label.TextProperty, "DayName");
                // A dynamic resource reference makes the color follow later changes to that
                // resource key.
                dayLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                grid.Children.Add(dayLabel, 0, 0);

                var divider = new BoxView();
                divider.SetDynamicResource(BoxView.ColorProperty, "PelberiaColor");
                grid.Children.Add(divider, 1, 0);

                // Its 20-unit horizontal padding keeps the time clear of the divider and the
                // border.
                var workedTimeLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                    FontSize = 14,
                    Padding = new Thickness(20, 0)
                };
                workedTimeLabel.SetBinding(Label.TextProperty, "WorkedTimeFormatted");
                workedTimeLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                grid.Children.Add(workedTimeLabel, 2, 0);

                // The border color is read once here, so it won't follow later changes to the
                // resource. The cast throws if the key is missing or the value isn't a Color.
                return new Xamarin.Forms.PancakeView.PancakeView
                {
                    CornerRadius = 20,
                    Border = new Xamarin.Forms.PancakeView.Border
                    {
                        Color = (Color)Application.Current.Resources["PelberiaColor"],
                        Thickness = 2
                    },
                    Content = grid
                };
            }
        }
    }
}
