/*
 * Builds in code the item template that shows each person as an icon beside a name laid out as
 * "LastName, FirstName". The template's factory runs once for each displayed item and gets its
 * styles and fonts through the page-then-application resource search below.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WriteMessagePage : ContentPage
    {
        private DataTemplate CreatePersonItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(5, 5, 5, 5)
                };
                // Unlike the one-time FindResource lookups, a dynamic resource keeps the
                // background in step if the BackgroundItemColor entry is replaced later.
                grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundItemColor");
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                // The star column gives the name all the width left after the fixed 30-unit icon
                // column.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var iconLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    WidthRequest = 50,
                    Style = (Style)FindResource("MaterialIcon"),
                    Text = "\uF130"
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var lastNameSpan = new Span();
                // The binding resolves against each row's binding context, so every row shows its
                // own LastName and FirstName around the fixed separator.
                lastNameSpan.SetBinding(Span.TextProperty, "LastName");
                var separatorSpan = new Span { Text = ", " };
                var firstNameSpan = new Span();
                firstNameSpan.SetBinding(Span.TextProperty, "FirstName");

                var formattedName = new FormattedString();
                formattedName.Spans.Add(lastNameSpan);
                formattedName.Spans.Add(separatorSpan);
                formattedName.Spans.Add(firstNameSpan);

                var nameLabel = new Label
                {
                    FontSize = 14,
                    FontFamily = (string)FindResource("Montserrat-Medium"),
                    FormattedText = formattedName
                };
                Grid.SetColumn(nameLabel, 1);
                grid.Children.Add(nameLabel);

                return grid;
            });
        }

        /// <summary>
        /// Page resources take priority over application resources for the same key. If neither has
        /// the key, the method returns null, and the casts above pass that on as a null Style or
        /// font family.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;

            return null;
        }
    }
}
