/*
 * Builds in code the view for one ranking row. It is a grid whose top row holds four labels, bound
 * to Rank, CompleteName, Region and Points, and whose one-unit-high bottom row holds a separator.
 * The bindings resolve against whatever BindingContext the returned view is given.
 */
using Pelberia.Mobile.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class RankingPage : ContentPage
    {
        /// <summary>
        /// Creates new controls on every call, so separate rows never share label instances.
        /// </summary>
        private View LoadDataTemplate()
        {
            // The rank column is fixed at 50 and the points column at 90, while name and region
            // split the rest equally; a 340-wide grid leaves 200, so 100 each before spacing.
            var grid = new Grid
            {
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(90, GridUnitType.Absolute) }
                    }
            };

            var lblNumber = new Label
            {
                Style = (Style)Application.Current.Resources["SettingsLabelStyle"],
                FontSize = 12,
                FontFamily = "SourceSansPro-Regular"
            };

            // A plain path binding with no converter, so the label shows the value's string form.
            lblNumber.SetBinding(Label.TextProperty, new Binding("Rank"));

            grid.Children.Add(lblNumber, 0, 0);

            var lblName = new Label
            {
                Style = (Style)Application.Current.Resources["SettingsLabelStyle"],
                FontSize = 12,
                FontFamily = "SourceSansPro-Regular"
            };

            lblName.SetBinding(Label.TextProperty, new Binding("CompleteName"));

            grid.Children.Add(lblName, 1, 0);

            var lblRegion = new Label
            {
                Style = (Style)Application.Current.Resources["SettingsLabelStyle"],
                FontSize = 12,
                Padding = new Thickness(0, 0, 10, 0),
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = "SourceSansPro-Regular"
            };

            // End alignment plus the right padding of 10 keeps the region text clear of the points
            // column.
            lblRegion.SetBinding(Label.TextProperty, new Binding("Region"));

            grid.Children.Add(lblRegion, 2, 0);

            var lblPoints = new Label
            {
                Style = (Style)Application.Current.Resources["SettingsLabelStyle"],
                FontSize = 12,
                Padding = new Thickness(0, 0, 10, 0),
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = "SourceSansPro-Regular"
            };

            lblPoints.SetBinding(Label.TextProperty, new Binding("Points"));

            grid.Children.Add(lblPoints, 3, 0);

            var separator = new BoxView
            {
                Style = (Style)Application.Current.Resources["SeparatorStyle"]
            };

            // A dynamic resource on the property outranks the style's setters and follows later
            // changes to that resource key.
            separator.SetDynamicResource(BoxView.ColorProperty, "PelberiaColor");

            // The arguments are left, right, top and bottom, so columns 0 to 4 cover all four
            // columns, confined to row 1.
            grid.Children.Add(separator, 0, 4, 1, 2);

            return grid;
        }
    }
}
