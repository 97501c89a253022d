/*
 * Builds in code the view tree for one absence entry: a padded vertical stack holding a two-column
 * grid of start and end dates, then a reason caption and the reason text. Each caption is a
 * translated label beside or above a label bound to a property of the current BindingContext.
 * Fonts come from application resources, and colors come from a dynamic resource.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Application = Xamarin.Forms.Application;

namespace Pelberia.Mobile.Controls.Profile.Schedule
{
    public partial class ScheduleView : ContentView
    {
        private sealed partial class AbsenceTemplate
        {
            /// <summary>
            /// Each call creates a new, unshared tree, and the bindings resolve against whatever
            /// BindingContext the returned layout gets.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout { Padding = 10 };

                // Two star columns split the width evenly, so captions and values each get half,
                // and each row holds one date.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition(),
                        new RowDefinition()
                    }
                };

                // The resource indexer throws if the font key is absent, and the cast requires the
                // stored value to be a string.
                var startTitle = new Label { FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"], FontSize = 16, Text = (string)new TranslateExtension { Text = "StartDate" }.ProvideValue(null) };
                // A dynamic resource stays linked to the key, so replacing "PelberiaColor" at
                // runtime recolors the label.
                startTitle.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                // The arguments are column then row, so this goes in column 0, row 0.
                grid.Children.Add(startTitle, 0, 0);

                // End alignment pushes the date to the right edge of the second column.
                var startValue = new Label { FontFamily = (string)Application.Current.Resources["Montserrat-Regular"], FontSize = 16, HorizontalTextAlignment = TextAlignment.End };
                startValue.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                startValue.SetBinding(Label.TextProperty, "AbsenceDateStartFormatted");
                grid.Children.Add(startValue, 1, 0);

                var endTitle = new Label { FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"], FontSize = 16, Text = (string)new TranslateExtension { Text = "EndDate" }.ProvideValue(null) };
                endTitle.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                grid.Children.Add(endTitle, 0, 1);

                var endValue = new Label { FontFamily = (string)Application.Current.Resources["Montserrat-Regular"], FontSize = 16, HorizontalTextAlignment = TextAlignment.End };
                endValue.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                endValue.SetBinding(Label.TextProperty, "AbsenceDateEndFormatted");
                grid.Children.Add(endValue, 1, 1);

                layout.Children.Add(grid);

                var reasonTitle = new Label { FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"], FontSize = 16, Text = (string)new TranslateExtension { Text = "Reason" }.ProvideValue(null) };
                reasonTitle.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                layout.Children.Add(reasonTitle);

                // No font family or size is set here, so the reason text uses the default label
                // font.
                var reasonValue = new Label();
                reasonValue.SetBinding(Label.TextProperty, "AbsenceReason");
                reasonValue.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                layout.Children.Add(reasonValue);

                return layout;
            }
        }
    }
}
