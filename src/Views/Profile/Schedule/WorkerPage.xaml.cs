/*
 * Builds the worker schedule page and, in code, a row template for its building list. Each row
 * shows an item's Key and the Count of its Value in one label. Tapping a row runs SectorCommand
 * from the list view's binding context, passing that row's Value. Styles and the converter come
 * from FindResource.
 */
using Matcha.BackgroundService;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.Controls.Workers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    public partial class WorkerPage : ContentPage
    {
        public WorkerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page resources win over application resources with the same key. It returns null when
        /// neither has the key, so the casts below give a null style or converter instead of
        /// throwing.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private DataTemplate CreateBuildingItemTemplate()
        {
            // The factory runs for each created row view, so every row gets its own controls,
            // gesture and spans.
            return new DataTemplate(() =>
            {
                var root = new StackLayout
                {
                    Style = (Style)FindResource("DateMenuStyle"),
                    Margin = new Thickness(15, 0)
                };

                var outerGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the named list view, not the row, because a row's binding context
                // is its item, while the command lives on the list's binding context.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.SectorCommand", source: FindByName("buildingListView")));
                // The path is relative to the row item, so the command receives the item's Value.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".Value"));
                outerGrid.GestureRecognizers.Add(tapGesture);

                var keySpan = new Span();
                keySpan.SetBinding(Span.TextProperty,
                    new Binding("Key", converter: (IValueConverter)FindResource("StringNoRoleIfEmptyConverter")));

                var countSpan = new Span();
                countSpan.SetBinding(Span.TextProperty, new Binding("Value.Count"));

                // The spans read as Key (Count): a converted key of Sales with Value.Count of 3
                // shows Sales (3).
                var formattedText = new FormattedString();
                formattedText.Spans.Add(keySpan);
                formattedText.Spans.Add(new Span { Text = " (" });
                formattedText.Spans.Add(countSpan);
                formattedText.Spans.Add(new Span { Text = ")" });

                var label = new Label
                {
                    Style = (Style)FindResource("SquareMenuIconLabelStyle"),
                    FormattedText = formattedText
                };

                var labelStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                labelStack.Children.Add(label);

                var innerGrid = new Grid();
                innerGrid.Children.Add(labelStack);

                var pancake = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Style = (Style)FindResource("DateMenuPancakeStyle"),
                    Content = innerGrid
                };

                // The final nesting is root stack, tappable outer grid, pancake, inner grid, then
                // the centred label stack.
                outerGrid.Children.Add(pancake);
                root.Children.Add(outerGrid);
                return root;
            });
        }
    }
}
