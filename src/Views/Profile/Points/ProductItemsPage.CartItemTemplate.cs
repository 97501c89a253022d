/*
 * Builds in code the cell template for cart items on the points product page. Each cell is a
 * three-column grid: a bound quantity such as "3x", the item's name and category stacked in the
 * middle, and a tappable delete icon on the right. Tapping the icon calls Deleting_OnTapped with
 * the cell's item as its parameter. The icon's style is found by FindStyle, which looks in the
 * page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Profile.Points
{
    public partial class ProductItemsPage : ContentPage
    {

        DataTemplate CreateCartItemTemplate()
        {
            // The factory lambda runs once per created cell, so each cell gets its own views and
            // tap recognizer. Its bindings resolve against that cell's BindingContext.
            return new DataTemplate(() =>
            {
                // The auto columns size to the quantity and the icon, and the star column gives
                // the remaining width to the details.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // The bound span is followed by a literal "x" span, so a Quantity of 2 renders as
                // "2x".
                var quantitySpan = new Span();
                quantitySpan.SetBinding(Span.TextProperty, "Quantity");
                var quantityText = new FormattedString();
                quantityText.Spans.Add(quantitySpan);
                quantityText.Spans.Add(new Span { Text = "x" });

                var quantityLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 15,
                    FormattedText = quantityText
                };
                // Dynamic resources follow later changes to the resource dictionaries rather than
                // copying the value once.
                quantityLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
                quantityLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                Grid.SetColumn(quantityLabel, 0);
                grid.Children.Add(quantityLabel);

                var details = new StackLayout { VerticalOptions = LayoutOptions.Center };
                Grid.SetColumn(details, 1);

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.End,
                    FontSize = 15
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
                nameLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                details.Children.Add(nameLabel);

                var categoryLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Start,
                    FontSize = 12
                };
                categoryLabel.SetBinding(Label.TextProperty, "CategoryName");
                categoryLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Regular");
                categoryLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                details.Children.Add(categoryLabel);

                grid.Children.Add(details);

                var deleteLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    FontSize = 30,
                    Style = FindStyle("MaterialIcon"),
                    Text = "\uF1C0"
                };
                deleteLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                Grid.SetColumn(deleteLabel, 2);

                var deleteTap = new TapGestureRecognizer();
                deleteTap.Tapped += Deleting_OnTapped;
                // Binding to "." passes the whole cart item as the parameter. The Tapped handler
                // can read it from the event arguments' Parameter to know which item to remove.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteLabel.GestureRecognizers.Add(deleteTap);

                grid.Children.Add(deleteLabel);

                return grid;
            });
        }

        /// <summary>
        /// Returns null when the key is found in neither dictionary or its value is not a Style. A
        /// page entry with the key ends the search even if it is not a Style.
        /// </summary>
        Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var local))
                return local as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var global))
                return global as Style;
            return null;
        }
    }
}
