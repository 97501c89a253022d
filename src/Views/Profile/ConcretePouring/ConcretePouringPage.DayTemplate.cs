/*
 * Builds in code the card shown for one day of concrete pourings: a black header with rounded top
 * corners showing the date, then an italic no-planning notice and a stacked list of pourings.
 * Every shown value comes from bindings on the binding context (Date, IsEmpty and Models), so one
 * built view can serve any day object. IsEmpty drives the notice directly, and the list binds the
 * same value through NegateBooleanConverter. Fonts and converters come from FindResource, which
 * checks the page's own resources before the application's.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.Rest;

using Pelberia.Mobile.Services;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Views.Profile.ConcretePouring;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    public partial class ConcretePouringPage : ContentPage
    {
        /// <summary>
        /// Returns object so the method fits the factory shape that DataTemplate takes, as the item
        /// template below also uses.
        /// </summary>
        private object LoadConcretePouringDayTemplate()
        {
            var dateLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Black,
                TextColor = Color.White,
                FontSize = 14,
                FontFamily = (string)FindResource("Montserrat-Medium")
            };
            // The format string goes to DisplayDateConverter as its parameter, and the label shows
            // whatever text that converter returns for Date.
            dateLabel.SetBinding(Label.TextProperty, new Binding("Date",
                converter: (IValueConverter)FindResource("DisplayDateConverter"),
                converterParameter: "dddd, d MMMMM"));

            // Only the top corners are rounded, so the header sits flush on the content below it
            // inside the outer card.
            var header = new Xamarin.Forms.PancakeView.PancakeView
            {
                BackgroundColor = Color.Black,
                CornerRadius = new CornerRadius(8, 8, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5),
                Content = dateLabel
            };

            var noPlanningSpan = new Span
            {
                FontAttributes = FontAttributes.Italic,
                Text = (string)new TranslateExtension { Text = "NoPlanning" }.ProvideValue(null)
            };
            var noPlanningText = new FormattedString();
            noPlanningText.Spans.Add(noPlanningSpan);

            var noPlanningLabel = new Label
            {
                FontFamily = (string)FindResource("Montserrat-Regular"),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3),
                FormattedText = noPlanningText
            };
            noPlanningLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmpty"));

            var concretePouringsListView = new StackLayout
            {
                StyleId = "concretePouringsListView"
            };
            concretePouringsListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmpty",
                converter: (IValueConverter)FindResource("NegateBooleanConverter")));
            concretePouringsListView.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Models"));
            // BindableLayout adds one child per item in Models, each built by
            // LoadConcretePouringTemplate, rather than virtualizing rows as a list view would.
            BindableLayout.SetItemTemplate(concretePouringsListView, new DataTemplate(LoadConcretePouringTemplate));

            var content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The order of adding sets the vertical order: header first, then the notice, then the
            // list.
            content.Children.Add(header);
            content.Children.Add(noPlanningLabel);
            content.Children.Add(concretePouringsListView);

            return new Xamarin.Forms.PancakeView.PancakeView
            {
                CornerRadius = new CornerRadius(10),
                Border = new Xamarin.Forms.PancakeView.Border { Color = Color.Black, Thickness = 2 },
                BackgroundColor = Color.White,
                Margin = new Thickness(2),
                Padding = new Thickness(2),
                Content = content
            };
        }

        /// <summary>
        /// A key in the page-level Resources takes precedence over the same key in the application
        /// resources.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // This line is reached when the page has no resource dictionary or its dictionary
            // lacks the key.
            return Application.Current.Resources[key];
        }
    }
}
