/*
 * Builds the item template for a list of worker roles, where each item has a Key and a Value with
 * a Count. Each item renders as a styled tile labelled with the role and its count. Tapping the
 * tile runs the WorkersRoleCommand found on listView's BindingContext, passing the tapped item's
 * Value.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    public partial class WorkerPage : ContentPage
    {
        private DataTemplate CreateWorkersRoleTemplate()
        {
            // The factory runs once for each created item view, so every tile gets its own spans,
            // label and tap recognizer with separate bindings.
            return new DataTemplate(() =>
            {
                var roleSpan = new Span();
                // Key passes through the StringNoRoleIfEmptyConverter resource before it becomes
                // the role text.
                roleSpan.SetBinding(Span.TextProperty, new Binding("Key", converter: (IValueConverter)FindResource("StringNoRoleIfEmptyConverter")));

                var countSpan = new Span();
                countSpan.SetBinding(Span.TextProperty, new Binding("Value.Count"));

                // The four spans read as role, count in parentheses: Key "Driver" with Value.Count
                // 3 shows "Driver (3)".
                var formattedText = new FormattedString();
                formattedText.Spans.Add(roleSpan);
                formattedText.Spans.Add(new Span { Text = " (" });
                formattedText.Spans.Add(countSpan);
                formattedText.Spans.Add(new Span { Text = ")" });

                var roleLabel = new Label
                {
                    Style = (Style)FindResource("SquareMenuIconLabelStyle"),
                    FormattedText = formattedText
                };

                var labelLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                labelLayout.Children.Add(roleLabel);

                var contentGrid = new Grid();
                contentGrid.Children.Add(labelLayout);

                var tile = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Style = (Style)FindResource("DateMenuPancakeStyle"),
                    Content = contentGrid
                };

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Inside the template the BindingContext is the data item, so the command is
                // resolved through listView's BindingContext instead.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.WorkersRoleCommand", source: listView));
                // The command receives only the item's Value, not the whole item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".Value"));

                var tileGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The recognizer sits on the filling outer grid, so a tap anywhere on the tile
                // triggers it.
                tileGrid.GestureRecognizers.Add(tapGesture);
                tileGrid.Children.Add(tile);

                var root = new StackLayout
                {
                    Style = (Style)FindResource("DateMenuStyle"),
                    Margin = new Thickness(15, 0)
                };
                root.Children.Add(tileGrid);
                return root;
            });
        }
    }
}
