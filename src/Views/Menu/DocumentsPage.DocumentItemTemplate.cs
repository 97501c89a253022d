/*
 * Builds the visual tree for one document row in code. An icon label and a file-name label bound
 * to the item sit in a two-column grid, with a one-unit divider stacked below. Styles and fonts
 * come from FindResource, which searches the elements in parentValues first and then the
 * application's resources. parentValues must be set before LoadDataTemplate runs for page-level
 * resources to be found.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Menu
{
    public partial class DocumentsPage : ContentPage
    {
        private sealed partial class DocumentItemTemplate
        {
            /// <summary>
            /// Elements whose resource dictionaries are searched in array order. When null, only
            /// application resources are consulted.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var iconLabel = new Label();
                Grid.SetColumn(iconLabel, 0);
                iconLabel.FontSize = 50;
                iconLabel.Style = (Style)FindResource("MaterialIcon");
                // Unlike the one-time FindResource lookups, a dynamic resource stays tied to the
                // key, so replacing "PelberiaColor" later recolors the icon.
                iconLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                iconLabel.Text = "\uF225";
                iconLabel.VerticalOptions = LayoutOptions.Start;

                var fileNameLabel = new Label();
                // The path resolves against each row's BindingContext, so list items need a
                // FileName property.
                fileNameLabel.SetBinding(Label.TextProperty, "FileName");
                fileNameLabel.LineBreakMode = LineBreakMode.WordWrap;
                fileNameLabel.FontSize = 16;
                fileNameLabel.FontFamily = (string)FindResource("Montserrat-Medium");

                var textStack = new StackLayout();
                Grid.SetColumn(textStack, 1);
                textStack.Children.Add(fileNameLabel);

                var grid = new Grid
                {
                    Padding = new Thickness(5)
                };
                // The fixed 50-unit column matches the icon's font size, and the star column gives
                // the text all remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.Children.Add(iconLabel);
                grid.Children.Add(textStack);

                var divider = new BoxView
                {
                    HeightRequest = 1
                };
                divider.Style = (Style)FindResource("BoxViewStyle");

                var root = new StackLayout();
                root.Children.Add(grid);
                root.Children.Add(divider);
                return root;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // The first match wins, so a key in an earlier parent shadows later
                        // parents and the application's resources.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // A missing key aborts building the row instead of leaving a style or font unset.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
