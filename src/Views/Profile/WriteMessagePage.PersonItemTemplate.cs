/*
 * Builds the row template for a person list, where each row shows an icon followed by the person's
 * name read from LastName and FirstName bindings. The template gets its icon style and font
 * through FindStaticResource, which checks the page's resources before the application's.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class WriteMessagePage : ContentPage
    {
        private DataTemplate CreatePersonItemTemplate()
        {
            // The factory runs once per realized item, so each row gets its own spans, labels and
            // grid instead of sharing controls.
            return new DataTemplate(() =>
            {
                var nameText = new FormattedString();
                var lastNameSpan = new Span();
                lastNameSpan.SetBinding(Span.TextProperty, "LastName");
                nameText.Spans.Add(lastNameSpan);
                // A fixed separator between the two bound spans renders a name such as LastName
                // "Smith" and FirstName "Anna" as "Smith, Anna".
                nameText.Spans.Add(new Span { Text = ", " });
                var firstNameSpan = new Span();
                firstNameSpan.SetBinding(Span.TextProperty, "FirstName");
                nameText.Spans.Add(firstNameSpan);

                var iconLabel = new Label {
                    FontSize = (Double)new FontSizeConverter ().ConvertFromInvariantString ("Large"),
                    WidthRequest = 50,
                    TextColor = Color.White,
                    Style = (Style)FindStaticResource("MaterialIcon"),
                    Text = "\uF5E1"
                };
                // Column 0 is the fixed 30-unit column of the grid below.
                Grid.SetColumn(iconLabel, 0);

                var nameLabel = new Label {
                    TextColor = Color.White,
                    FontSize = (Double)new FontSizeConverter ().ConvertFromInvariantString ("14"),
                    FontFamily = (String)FindStaticResource("Montserrat-Medium"),
                    FormattedText = nameText
                };
                // Column 1 is the star column, so the name takes all width left after the icon.
                Grid.SetColumn(nameLabel, 1);

                return new Grid {
                    BackgroundColor = Color.RoyalBlue,
                    Padding = new Thickness (5, 5, 5, 5),
                    RowDefinitions = {
                        new RowDefinition {Height = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("Auto")}
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("30")},
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("*")}
                    },
                    Children = {
                        iconLabel,
                        nameLabel
                    }
                };
            });
        }

        /// <summary>
        /// A key found in neither dictionary makes the application-level indexer throw rather than
        /// return null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
