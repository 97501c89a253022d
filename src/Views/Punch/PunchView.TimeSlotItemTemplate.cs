/*
 * Builds in code the card that shows one time slot: a rounded, bordered card holding a four-column
 * grid with a start block, a thin separator, an end block and a tappable menu icon. The start and
 * end blocks come from the same CreateTimeGrid helper and differ only in their binding paths, icon
 * glyph and colour key. All text and visibility are bindings on the item's binding context, which
 * the controls inherit from the returned card. Styles, fonts and the converter are looked up
 * through FindResource, which checks root's resources before the application's, and the menu tap
 * is routed to a handler on root.
 */
using System;
using System.Diagnostics;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Punch
{
    public partial class PunchView
    {
        private sealed partial class TimeSlotItemTemplate
        {
            /// <summary>
            /// Every call builds a fresh control tree, so each item gets its own controls and
            /// bindings rather than sharing instances. The result is typed object but is always the
            /// PancakeView card.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var card = new Xamarin.Forms.PancakeView.PancakeView
                {
                    CornerRadius = new CornerRadius(6, 6, 6, 6),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 110,
                    Border = new Xamarin.Forms.PancakeView.Border
                    {
                        Color = Color.FromRgb(210, 210, 210),
                        Thickness = 1
                    }
                };
                // A dynamic resource, unlike a one-time lookup, keeps the background tied to the
                // key, so replacing that resource later recolours existing cards.
                card.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");

                // The two star columns split the remaining width equally between start and end.
                // The middle column is fixed at one unit for the separator, and the Auto column is
                // sized by the menu container.
                var mainGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(1) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The start block goes in column 0 and is shown only while HasStart is true.
                mainGrid.Children.Add(CreateTimeGrid(0, "HasStart", "\uF40D", "OkTextColor", "StartPrefixDisplay", "Start", "StartSuffixDisplay"));

                var separator = new BoxView
                {
                    WidthRequest = 1,
                    BackgroundColor = Color.FromRgb(210, 210, 210),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Column 1 is exactly one unit wide, which matches the separator's WidthRequest.
                Grid.SetColumn(separator, 1);
                mainGrid.Children.Add(separator);

                mainGrid.Children.Add(CreateTimeGrid(2, "HasEnd", "\uF667", "PelberiaColor", "EndPrefixDisplay", "End", "EndSuffixDisplay"));

                var menuContainer = new ContentView
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20
                };
                Grid.SetColumn(menuContainer, 3);
                // The container is hidden unless IsSiteMode is true, and the label inside has its
                // own IsParkingEditVisible binding. The icon therefore appears only when both are
                // true.
                menuContainer.SetBinding(VisualElement.IsVisibleProperty, "IsSiteMode");

                var menuLabel = new Label
                {
                    FontSize = 27,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                menuLabel.SetBinding(VisualElement.IsVisibleProperty, "IsParkingEditVisible");
                menuLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                // If neither dictionary holds this key, FindResource returns null and the cast
                // leaves the label with no style.
                menuLabel.Style = (Style)FindResource("MaterialIcon");
                menuLabel.Text = "\uF142";

                var menuTap = new TapGestureRecognizer();
                menuTap.Tapped += root.GetInfoAfterPunchOut_OnTapped;
                // Binding the parameter to SolvafenId lets the shared handler on root tell which
                // item was tapped, since Xamarin.Forms passes CommandParameter to Tapped handlers
                // as the event argument's Parameter.
                menuTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "SolvafenId");
                menuLabel.GestureRecognizers.Add(menuTap);

                menuContainer.Content = menuLabel;
                mainGrid.Children.Add(menuContainer);

                card.Content = mainGrid;
                return card;
            }

            /// <summary>
            /// The column argument places the block in the card grid. The remaining strings are
            /// binding paths, an icon glyph and a colour resource key.
            /// </summary>
            private Grid CreateTimeGrid(int column, string visibilityPath, string icon, string iconColorKey, string prefixPath, string timePath, string suffixPath)
            {
                // The 1:4 star ratio gives the icon one fifth of the block's width and the time
                // text four fifths.
                var timeGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                    },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                timeGrid.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
                Grid.SetColumn(timeGrid, column);

                var iconLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 20
                };
                Grid.SetColumn(iconLabel, 0);
                iconLabel.Style = (Style)FindResource("MaterialIcon");
                iconLabel.SetDynamicResource(Label.TextColorProperty, iconColorKey);
                iconLabel.Text = icon;
                timeGrid.Children.Add(iconLabel);

                var timeLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 18
                };
                Grid.SetColumn(timeLabel, 1);
                timeLabel.FontFamily = (string)FindResource("Montserrat-Medium");
                timeLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");

                var prefixSpan = new Span();
                prefixSpan.SetBinding(Span.TextProperty, prefixPath);

                // The MultiBinding carries a single child binding, so the time value alone goes
                // through PunchSecondConverter, with "1" as its parameter.
                var timeBinding = new MultiBinding
                {
                    Converter = (IMultiValueConverter)FindResource("PunchSecondConverter"),
                    ConverterParameter = "1"
                };
                timeBinding.Bindings.Add(new Binding(timePath));
                var timeSpan = new Span();
                timeSpan.SetBinding(Span.TextProperty, timeBinding);

                var suffixSpan = new Span();
                suffixSpan.SetBinding(Span.TextProperty, suffixPath);

                // The spans are added in the order prefix, time, suffix, so the label reads them
                // as one continuous line in that order.
                var formattedText = new FormattedString();
                formattedText.Spans.Add(prefixSpan);
                formattedText.Spans.Add(timeSpan);
                formattedText.Spans.Add(suffixSpan);
                timeLabel.FormattedText = formattedText;
                timeGrid.Children.Add(timeLabel);

                return timeGrid;
            }

            /// <summary>
            /// Resources on root take precedence over application resources with the same key. The
            /// method returns null when root is null or neither dictionary holds the key.
            /// </summary>
            private object FindResource(string key)
            {
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
