/*
 * Builds the per-item template of two round icon buttons for the concrete pouring page, one wired
 * to view_onTapped and one to call_onTapped. CreateActionsTemplate's factory runs once per
 * generated item, making a fresh horizontal layout and building each button through
 * CreateActionButton. Both buttons are registered by name on that layout so each row can find its
 * own buttons. Each icon label takes the "MaterialIcon" style, looked up first in the page
 * resources, then in the application resources.
 */
using System;
using Pelberia.Mobile.Controls;
using Plugin.SimpleLogger;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms.Shapes;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    public partial class ConcretePouringPage : ContentPage
    {
        /// <summary>
        /// Builds the template holding the info and call buttons.
        /// </summary>
        private DataTemplate CreateActionsTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var infoGrid = CreateActionButton("infoGrid", Color.Blue, "\uF2FC", view_onTapped);
                var phoneGrid = CreateActionButton("phoneGrid", Color.ForestGreen, "\uF3F2", call_onTapped);

                // Each generated layout gets its own scope, so every row can hold the names
                // "infoGrid" and "phoneGrid" without clashing with other rows.
                var nameScope = new NameScope();
                NameScope.SetNameScope(layout, nameScope);
                nameScope.RegisterName("infoGrid", infoGrid);
                nameScope.RegisterName("phoneGrid", phoneGrid);

                layout.Children.Add(infoGrid);
                layout.Children.Add(phoneGrid);
                return layout;
            });
        }

        private PancakeView CreateActionButton(string name, Color color, string icon, EventHandler onTapped)
        {
            // Scale 0 renders the button at zero size, so it stays hidden unless its Scale is
            // raised later.
            var button = new PancakeView
            {
                StyleId = name,
                Scale = 0d,
                Border = new Border { Thickness = 6, Color = color },
                CornerRadius = new CornerRadius(15),
                BackgroundColor = Color.White,
                HeightRequest = 65d,
                WidthRequest = 65d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Every row's button shares the same handler, which receives the tapped PancakeView as
            // sender.
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            button.GestureRecognizers.Add(tap);

            button.Content = new Label
            {
                FontSize = 50d,
                Style = FindMaterialIconStyle(),
                Text = icon,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = color
            };

            return button;
        }

        private Style FindMaterialIconStyle()
        {
            // Page resources take priority; if this key holds something that is not a Style, the
            // cast yields null instead of falling through to the application lookup.
            if (Resources != null && Resources.TryGetValue("MaterialIcon", out var pageStyle))
                return pageStyle as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("MaterialIcon", out var appStyle))
                return appStyle as Style;

            // Null leaves the icon label with its default style.
            return null;
        }
    }
}
