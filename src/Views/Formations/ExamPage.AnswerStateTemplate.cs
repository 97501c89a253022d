/*
 * Builds in code a data template that shows whether an answer was right, as a large centred icon
 * label inside a rounded panel. The label's text, its text colour and the panel's background all
 * bind to the item's WellAnswered value, each through its own converter. FindResource resolves
 * those converters, the style and the font by key, first from the page's resources and then from
 * the application's.
 */
using Syncfusion.SfRating.XForms;
using Syncfusion.Data;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using System.Dynamic;
using FFImageLoading.Forms;

namespace Pelberia.Mobile.Views.Formations
{
    public partial class ExamPage : ContentPage
    {
        private DataTemplate CreateAnswerStateTemplate()
        {
            // The factory runs once for each item the template creates, so every item gets its own
            // label and panel.
            return new DataTemplate(() =>
            {
                var stateLabel = new Label
                {
                    FontSize = 50
                };
                stateLabel.SetBinding(Label.TextColorProperty, new Binding("WellAnswered", converter: (IValueConverter)FindResource("LabelColorStateAnswerConverter")));
                stateLabel.Style = (Style)FindResource("MaterialIcon");
                // The font is set after the style, and a local value takes precedence over any
                // font family the style sets.
                stateLabel.FontFamily = (string)FindResource("Montserrat-SemiBold");
                stateLabel.SetBinding(Label.TextProperty, new Binding("WellAnswered", converter: (IValueConverter)FindResource("StateAnswerConverter")));
                stateLabel.Padding = new Thickness(10);
                stateLabel.VerticalTextAlignment = TextAlignment.Center;
                stateLabel.HorizontalTextAlignment = TextAlignment.Center;

                var statePanel = new PancakeView
                {
                    CornerRadius = new CornerRadius(10, 10, 10, 10),
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0, 0, 0, 0)
                };
                statePanel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("WellAnswered", converter: (IValueConverter)FindResource("BackgroundColorStateAnswerConverter")));
                statePanel.HorizontalOptions = LayoutOptions.Center;
                statePanel.VerticalOptions = LayoutOptions.Center;
                statePanel.Content = stateLabel;

                var layout = new StackLayout();
                layout.Children.Add(statePanel);
                return layout;
            });
        }

        /// <summary>
        /// Page resources are checked first, so a page-level key shadows an application-level key
        /// of the same name.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A key found in neither dictionary yields null, and the casts above then pass that
            // null through.
            return null;
        }
    }
}
