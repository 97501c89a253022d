/*
 * Builds, in code, the help panel for TimesheetView: a coloured header row above a scrollable help
 * text. The header holds an icon glyph, a translated "Information" title and a second glyph whose
 * tap runs CloseHelp_OnTapped. The help label's text is bound to HelpText on whatever
 * BindingContext the returned view receives. The MaterialIcon, Montserrat-SemiBold and
 * Montserrat-Medium keys are read through the Application.Current resource indexer, so a missing
 * key fails while the view is being built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
    public partial class TimesheetView : ContentView
    {
        private View LoadHelpTemplate()
        {
            // The Auto, Star, Auto columns size the two glyphs to their content and give the title
            // all the remaining width.
            Grid headerGrid = new Grid
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 35,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}
                }
            };
            // A dynamic resource rather than a one-time lookup, so the header colour follows later
            // changes to PelberiaColor.
            headerGrid.SetDynamicResource(BackgroundColorProperty, "PelberiaColor");

            Label headerHour = new Label
            {
                FontSize = 30,
                Style = (Style) Application.Current.Resources["MaterialIcon"],
                VerticalOptions = LayoutOptions.Center,
                Text = "\uF2FD",
                TextColor = Color.White
            };
            Grid.SetColumn(headerHour, 0);

            Label headerInformationTitle = new Label
            {
                Text = (string) new TranslateExtension {Text = "Information"}.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = 16,
                FontFamily = (string) Application.Current.Resources["Montserrat-SemiBold"]
            };
            Grid.SetColumn(headerInformationTitle, 1);

            Label headerFontIcon = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 25,
                Style = (Style) Application.Current.Resources["MaterialIcon"],
                TextColor = Color.White,
                Text = "\uF159"
            };
            Grid.SetColumn(headerFontIcon, 2);

            // The right-hand glyph acts as the close control.
            TapGestureRecognizer backButtonTapGesture = new TapGestureRecognizer();
            backButtonTapGesture.Tapped += CloseHelp_OnTapped;
            headerFontIcon.GestureRecognizers.Add(backButtonTapGesture);

            headerGrid.Children.Add(headerHour);
            headerGrid.Children.Add(headerInformationTitle);
            headerGrid.Children.Add(headerFontIcon);

            StackLayout stackLayout = new StackLayout
            {
                Padding = 10
            };

            Label helpTextLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string) Application.Current.Resources["Montserrat-Medium"]
            };
            // The binding has no explicit source, so HelpText is resolved against the inherited
            // BindingContext.
            helpTextLabel.SetBinding(Label.TextProperty, new Binding("HelpText"));

            stackLayout.Children.Add(helpTextLabel);

            // Long help text scrolls inside this view while the header, placed outside it in the
            // root layout, stays fixed.
            ScrollView helpScrollView = new ScrollView
            {
                Content = stackLayout
            };

            StackLayout rootLayout = new StackLayout
            {
                Children = {headerGrid, helpScrollView}
            };

            return rootLayout;
        }
    }
}
