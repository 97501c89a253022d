/*
 * Builds, in code, the list template for one schedule entry: a styled card whose title joins
 * ProjectTimeFormatted, " - #" and ProjectNumber, plus a count badge layered in the same grid
 * cell. CreateScheduleItemTemplate gives DataTemplate a factory, so each item gets its own freshly
 * built view tree. Every style and the converter come through GetResource, which looks in this
 * view's resources before the application's.
 */
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
namespace Pelberia.Mobile.Controls.Profile.Schedule
{
    public partial class ScheduleView : ContentView
    {
        private DataTemplate CreateScheduleItemTemplate()
        {
            return new DataTemplate(CreateScheduleItemView);
        }

        private object CreateScheduleItemView()
        {
            var root = new StackLayout
            {
                Style = (Style)GetResource("RectangleMenuStyle")
            };

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var itemPancake = new PancakeView
            {
                Style = (Style)GetResource("RectangleMenuPancakeStyle")
            };

            var innerGrid = new Grid();
            var textStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var titleLabel = new Label
            {
                Style = (Style)GetResource("SettingsLabelStyle")
            };

            // The three spans render as one line, e.g. time "09:00" and number 42 show as "09:00 -
            // #42".
            var formatted = new FormattedString();
            var timeSpan = new Span();
            timeSpan.SetBinding(Span.TextProperty, "ProjectTimeFormatted");
            formatted.Spans.Add(timeSpan);
            formatted.Spans.Add(new Span { Text = " - #" });
            var numberSpan = new Span();
            numberSpan.SetBinding(Span.TextProperty, "ProjectNumber");
            formatted.Spans.Add(numberSpan);
            titleLabel.FormattedText = formatted;

            textStack.Children.Add(titleLabel);
            innerGrid.Children.Add(textStack);
            itemPancake.Content = innerGrid;
            grid.Children.Add(itemPancake);

            var badgePancake = new PancakeView();
            // Visibility comes from NotViewCount passed through the converter stored as
            // greaterThanZeroConverter, so the badge follows the same count its label shows.
            badgePancake.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("NotViewCount", converter: (IValueConverter)GetResource("greaterThanZeroConverter")));
            badgePancake.Style = (Style)GetResource("SquareMenuBadgeStyle");

            var badgeLabel = new Label();
            badgeLabel.SetBinding(Label.TextProperty, "NotViewCount");
            badgeLabel.Style = (Style)GetResource("SquareMenuBadgeLabelStyle");

            badgePancake.Content = badgeLabel;
            // Neither child gets a row or column, so both share cell 0,0; the badge, added last,
            // draws over the card.
            grid.Children.Add(badgePancake);

            root.Children.Add(grid);
            return root;
        }

        private object GetResource(string key)
        {
            // A key found in this view's own dictionary takes precedence over the application-wide
            // one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // With no current application this yields null, which the casts above pass on as a
            // null style.
            return Application.Current?.Resources[key];
        }
    }
}
