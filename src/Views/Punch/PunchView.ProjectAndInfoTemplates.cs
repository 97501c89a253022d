/*
 * Builds in code the two data templates the punch view uses: one for each project in the project
 * picker and one for the "additional info" header. Each project item is a styled pancake view
 * holding a truncated label, and a tap on it hands the bound project to the selection handler.
 * Both templates resolve their styles and fonts through FindStaticResource.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
    public partial class PunchView : Xamarin.Forms.PancakeView.PancakeView
    {
        private DataTemplate CreateProjectItemTemplate()
        {
            // The factory runs for each item that gets shown, so every item gets its own tap
            // recognizer, label and pancake view.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += ProjectPicker_OnSelectionTapped;
                // Binding to "." makes the tapped item's whole binding context the
                // CommandParameter, so the handler can tell which project was chosen.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var label = new Label();
                label.SetBinding(Label.TextProperty, "CompleteProjectInfos");
                label.Style = (Style)FindStaticResource("SettingsLabelStyle");
                label.LineBreakMode = LineBreakMode.TailTruncation;

                var contentView = new ContentView
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(5, 0),
                    Content = label
                };

                var pancake = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Style = (Style)FindStaticResource("ProjectMenuPancakeStyle")
                };
                pancake.GestureRecognizers.Add(tapGesture);
                pancake.Content = contentView;
                return pancake;
            });
        }

        private DataTemplate CreateAdditionalInfoHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var contentView = new ContentView
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // A dynamic resource keeps the background in step if "PelberiaColor" is replaced
                // at runtime, which a one-time lookup would not.
                contentView.SetDynamicResource(VisualElement.BackgroundColorProperty, "PelberiaColor");

                var label = new Label
                {
                    Text = (string)new TranslateExtension { Text = "AdditionalInfo" }.ProvideValue(null),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 21,
                    FontFamily = (string)FindStaticResource("Montserrat-Medium"),
                    TextColor = Color.White
                };

                contentView.Content = label;
                return contentView;
            });
        }

        /// <summary>
        /// Looks up the view's own resources first, then falls back to the application's
        /// dictionary, whose indexer throws if the key is missing there too.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
