/*
 * Password strength control built in code around a bindable Password. Every child binding uses
 * this view as its source, so the bars and the label follow Password whatever BindingContext the
 * view inherits.
 */
using Xamarin.Forms;

namespace Pelberia.Mobile.Controls
{
    // Force du mot de passe: cinq barres colorées et le libellé de la force.
    public class PasswordStrengthView : ContentView
    {
        public static readonly BindableProperty PasswordProperty = BindableProperty.Create(nameof(Password), typeof(string), typeof(PasswordStrengthView));

        public PasswordStrengthView()
        {
            var bars = new Grid { ColumnSpacing = 4, HeightRequest = 6 };
            var colorConverter = new BackgroundColorPasswordConverter();
            for (int step = 1; step <= 5; step++)
            {
                var bar = new BoxView();
                // All five bars share one converter. The bar's step, 1 to 5, is the converter
                // parameter and is the only input that differs from bar to bar.
                bar.SetBinding(BackgroundColorProperty, new Binding(nameof(Password), converter: colorConverter, converterParameter: step, source: this));
                // Step 1 goes in column 0 and step 5 in column 4, all in row 0.
                bars.Children.Add(bar, step - 1, 0);
            }

            var strength = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.End };
            // The strength text comes from its own converter over the same Password.
            strength.SetBinding(Label.TextProperty, new Binding(nameof(Password), converter: new PasswordStrengthTextConverter(), source: this));

            Content = new StackLayout { Spacing = 2, Children = { bars, strength } };
        }

        public string Password
        {
            get => (string)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }
    }
}
