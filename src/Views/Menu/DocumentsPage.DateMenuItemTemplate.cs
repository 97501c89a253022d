/*
 * Builds a data template that shows an item's Name text centered inside a styled panel, and looks
 * up named styles first in the page's resources, then in the application's. Each time the template
 * is used, the factory creates a fresh view tree for that item, and every control takes its style
 * from that lookup.
 */
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.Models;
using Syncfusion.XForms.ComboBox;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Syncfusion.XForms.PullToRefresh;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Services;

namespace Pelberia.Mobile.Views.Menu
{
    public partial class DocumentsPage : ContentPage
    {
        private DataTemplate CreateLocationItemTemplate()
        {
            // The factory runs once per templated item, so controls are never shared between
            // items.
            return new DataTemplate(() =>
            {
                var dpStackLayout = new StackLayout
                {
                    Style = FindStyle("DateMenuStyle")
                };

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var pancakeView = new PancakeView
                {
                    Style = FindStyle("DateMenuPancakeStyle")
                };

                var contentGrid = new Grid();

                var labelStackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var nameLabel = new Label
                {
                    Style = FindStyle("SquareMenuIconLabelStyle")
                };
                // The text follows the Name property of whatever object becomes this view's
                // binding context.
                nameLabel.SetBinding(Label.TextProperty, "Name");

                labelStackLayout.Children.Add(nameLabel);
                // Nesting, from outside in: stack layout, grid, panel, grid, stack layout, label.
                contentGrid.Children.Add(labelStackLayout);
                pancakeView.Content = contentGrid;
                grid.Children.Add(pancakeView);
                dpStackLayout.Children.Add(grid);
                return dpStackLayout;
            });
        }

        private Style FindStyle(string key)
        {
            object value;
            // A page-level entry with the same key shadows any application-level one.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // A null result leaves the control with its default look.
            return null;
        }
    }
}
