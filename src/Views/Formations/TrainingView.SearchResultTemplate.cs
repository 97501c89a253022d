/*
 * Builds the row template for search results: a three-row grid with a centered name, an italic
 * "Training: name" line and a padded separator. Text is bound to each row's item, colors come from
 * dynamic resources, and the separator's style comes from FindStyle, which checks this view's
 * resources before the application's.
 */
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.ViewModels;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Formations
{
    public partial class TrainingView : ContentView
    {

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();          
        }

        private DataTemplate CreateSearchResultTemplate()
        {
            // The lambda runs for each row the list creates, so every row gets its own controls,
            // bound to that row's Name and TrainingName.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                // A dynamic resource recolors existing rows if the resource changes later.
                nameLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                grid.Children.Add(nameLabel);

                var trainingLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 12
                };
                Grid.SetRow(trainingLabel, 1);
                trainingLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");

                var formattedText = new FormattedString();
                formattedText.Spans.Add(new Span
                {
                    Text = (string)new TranslateExtension { Text = "Training" }.ProvideValue(null),
                    FontAttributes = FontAttributes.Italic
                });
                formattedText.Spans.Add(new Span
                {
                    Text = ": ",
                    FontAttributes = FontAttributes.Italic
                });
                // Only this span is bound, so the prefix and ": " stay constant while the name
                // follows the item.
                var trainingNameSpan = new Span { FontAttributes = FontAttributes.Italic };
                trainingNameSpan.SetBinding(Span.TextProperty, "TrainingName");
                formattedText.Spans.Add(trainingNameSpan);
                trainingLabel.FormattedText = formattedText;
                grid.Children.Add(trainingLabel);

                var separatorLayout = new StackLayout
                {
                    Padding = new Thickness(15, 0, 15, 0)
                };
                Grid.SetRow(separatorLayout, 2);

                var separator = new BoxView
                {
                    Style = FindStyle("BoxViewStyle")
                };
                separator.SetDynamicResource(BoxView.ColorProperty, "PelberiaColor");
                separatorLayout.Children.Add(separator);
                grid.Children.Add(separatorLayout);

                return grid;
            });
        }

        private Style FindStyle(string key)
        {
            // Local resources take priority; a non-Style value under the key returns null without
            // checking the application resources.
            if (Resources != null && Resources.TryGetValue(key, out var localValue))
                return localValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            return null;
        }
    }
}
