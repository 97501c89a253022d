/*
 * Builds the item template for a sector list, where each item exposes a Key and a Value with a
 * Count. Each cell shows a styled card reading "Key (Count)". Tapping the card sends the item's
 * Value to the SectorCommand found on sectorListView's BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    public partial class WorkerPage : ContentPage
    {
        private DataTemplate CreateSectorTemplate()
        {
            // The lambda runs once for each displayed item, so every cell gets its own view tree
            // and its own tap recognizer.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Style = (Style)FindStaticResource("DateMenuStyle"),
                    Margin = new Thickness(15, 0)
                };

                var tapArea = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is sectorListView because inside a cell the BindingContext is the
                // item itself, so the command has to be reached through the list view's context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SectorCommand", source: sectorListView));
                // The command receives the item's Value, the same object whose Count the label
                // shows, not its Key.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".Value"));
                tapArea.GestureRecognizers.Add(tap);

                var pancake = new PancakeView
                {
                    Style = (Style)FindStaticResource("DateMenuPancakeStyle")
                };

                var innerGrid = new Grid();

                var labelStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var label = new Label
                {
                    Style = (Style)FindStaticResource("SquareMenuIconLabelStyle")
                };

                var formatted = new FormattedString();

                var keySpan = new Span();
                // The Key text passes through the converter resource before display.
                keySpan.SetBinding(Span.TextProperty, new Binding("Key", converter: (IValueConverter)FindStaticResource("StringNoRoleIfEmptyConverter")));
                formatted.Spans.Add(keySpan);

                // The literal spans wrap the count, so a converted key "A" with a Value of Count 3
                // reads "A (3)".
                formatted.Spans.Add(new Span { Text = " (" });

                var countSpan = new Span();
                countSpan.SetBinding(Span.TextProperty, new Binding("Value.Count"));
                formatted.Spans.Add(countSpan);

                formatted.Spans.Add(new Span { Text = ")" });

                label.FormattedText = formatted;
                labelStack.Children.Add(label);
                innerGrid.Children.Add(labelStack);
                pancake.Content = innerGrid;
                // The tap recognizer sits on tapArea, which fills the container and holds the
                // card, so a tap anywhere on the card fires the command.
                tapArea.Children.Add(pancake);
                container.Children.Add(tapArea);

                return container;
            });
        }
    }
}
