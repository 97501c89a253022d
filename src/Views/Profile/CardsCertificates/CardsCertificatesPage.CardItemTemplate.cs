/*
 * Builds, in code, the view tree for one card in a cards-and-certificates list: a styled
 * StackLayout holding a Grid whose name panel and alert badge are bound to the item. Every style
 * and converter comes from FindResource. FindResource checks parentValues in array order, then the
 * current application, and throws if the key is found nowhere. parentValues should be set before
 * LoadDataTemplate runs, or only application resources can be found.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    public partial class CardsCertificatesPage : ContentPage
    {
        private sealed partial class CardItemTemplate
        {
            /// <summary>
            /// Resource owners searched first, in array order; when null, only Application.Current
            /// is checked.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call builds a new tree, and all six resource keys it asks for must resolve or
            /// the call throws.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new StackLayout
                {
                    Style = (Style)FindResource("RectangleMenuStyle")
                };

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var tapGesture = new TapGestureRecognizer();
                // The Command path resolves against the binding context the grid inherits, so a
                // tap anywhere on the grid runs that command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Command"));
                grid.GestureRecognizers.Add(tapGesture);

                var namePanel = new PancakeView
                {
                    Style = (Style)FindResource("RectangleMenuPancakeStyle"),
                    HeightRequest = 80d
                };

                var nameLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var nameLabel = new Label
                {
                    Style = (Style)FindResource("SquareMenuIconLabelStyle")
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLayout.Children.Add(nameLabel);
                namePanel.Content = nameLayout;
                grid.Children.Add(namePanel);

                var badge = new PancakeView();
                // The badge is shown or hidden from AlertCount, passed through the
                // GreaterThanZeroConverter resource.
                badge.SetBinding(VisualElement.IsVisibleProperty, new Binding("AlertCount")
                {
                    Converter = (IValueConverter)FindResource("GreaterThanZeroConverter")
                });
                badge.Style = (Style)FindResource("SquareMenuBadgeStyle");

                var badgeLabel = new Label
                {
                    Text = "1",
                    Style = (Style)FindResource("SquareMenuBadgeLabelStyle")
                };
                badge.Content = badgeLabel;
                // Neither child sets a row or column, so both fill cell 0,0, and the badge, added
                // last, draws over the name panel.
                grid.Children.Add(badge);

                container.Children.Add(grid);
                return container;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // The first parent holding the key wins. With [page, app] both defining
                        // it, the page's value is returned.
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }

                        if (parent is Application application
                            && application.Resources != null
                            && application.Resources.TryGetValue(key, out var applicationValue))
                        {
                            return applicationValue;
                        }
                    }
                }

                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var currentValue))
                {
                    return currentValue;
                }

                // Reached only when no parent and no current application defines the key.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
