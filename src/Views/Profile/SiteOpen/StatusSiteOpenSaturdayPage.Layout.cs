/*
 * Builds, in code, a page that asks whether a site is open on Saturday. It first loads shared
 * styles and converters into the page resources, then nests labels, a two-button answer grid and
 * bound panels inside a styled card within a scroll view. Bindings to the binding context show or
 * hide the no-assignment, expired and site panels and the answer labels. Style and font lookups
 * read the page resources, so those resources must be set first.
 */
using System;
using System.Reflection;
using Pelberia.Mobile.Controls;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.SiteOpen
{
    public partial class StatusSiteOpenSaturdayPage : ContentPage
    {
        public StatusSiteOpenSaturdayPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var stylesDictionary = new ResourceDictionary();
            stylesDictionary.SetAndLoadSource(
                new Uri("../../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute),
                "Views/Styles.xaml",
                typeof(StatusSiteOpenSaturdayPage).GetTypeInfo().Assembly,
                null);

            var boolConverter = new NegateBooleanConverter();
            var yesNoConverter = new YesNoBooleanConverter();
            var displayDateConverter = new DisplayDateConverter();

            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(stylesDictionary);
            Resources.Add("boolConverter", boolConverter);
            Resources.Add("yesNoConverter", yesNoConverter);
            Resources.Add("displayDateConverter", displayDateConverter);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0);

            var pageLayout = new StackLayout
            {
                Style = (Style)GetStaticResource("BackgroundPageStyle")
            };

            var pageTitle = new StandardPageTitle
            {
                Title = Translate("SiteOpenSaturday")
            };
            pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF352");
            pageLayout.Children.Add(pageTitle);

            var saturdayLabel = new Label
            {
                Style = (Style)GetStaticResource("SettingsLabelStyle"),
                FontSize = 18,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = GetFontResource("Montserrat-Medium")
            };
            saturdayLabel.SetBinding(Label.TextProperty, new Binding("SaturdayDate", converter: displayDateConverter, converterParameter: "dddd, d MMMMM"));
            pageLayout.Children.Add(saturdayLabel);

            var cardLayout = new StackLayout();

            var noAssignedLayout = new StackLayout();
            noAssignedLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowNoAssigned");
            noAssignedLayout.Children.Add(new Label
            {
                Text = Translate("NoAssignedProjectThisWeek"),
                Style = (Style)GetStaticResource("SettingsLabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            });
            cardLayout.Children.Add(noAssignedLayout);

            var expiredLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            expiredLayout.SetBinding(VisualElement.IsVisibleProperty, "IsExpired");
            var expiredLabel = new Label
            {
                Text = Translate("DeadlineHasExpired"),
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetFontResource("Montserrat-Bold")
            };
            expiredLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            expiredLayout.Children.Add(expiredLabel);
            cardLayout.Children.Add(expiredLayout);

            var siteLayout = new StackLayout();
            siteLayout.SetBinding(VisualElement.IsVisibleProperty, "HasSite");

            var siteNameSpan = new Span();
            siteNameSpan.SetBinding(Span.TextProperty, "Site.Name");
            var projectCodeSpan = new Span();
            projectCodeSpan.SetBinding(Span.TextProperty, "Site.ProjectCode");
            var siteLabel = new Label
            {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = GetFontResource("Montserrat-SemiBold"),
                FormattedText = new FormattedString
                {
                    Spans = { siteNameSpan, new Span { Text = " - #" }, projectCodeSpan }
                }
            };
            siteLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            siteLayout.Children.Add(siteLabel);

            var questionLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 20, 0, 0)
            };

            var questionLabel = new Label
            {
                Style = (Style)GetStaticResource("SettingsLabelStyle"),
                Text = Translate("IsSiteOpenSaturday"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetFontResource("Montserrat-Bold"),
                FontSize = 18
            };
            questionLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            questionLayout.Children.Add(questionLabel);

            var buttonsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var noButton = CreateAnswerButton("No", 0);
            noButton.Clicked += ButtonNo_Clicked;
            buttonsGrid.Children.Add(noButton);

            var yesButton = CreateAnswerButton("Yes", 1);
            yesButton.Clicked += ButtonYes_Clicked;
            buttonsGrid.Children.Add(yesButton);

            questionLayout.Children.Add(buttonsGrid);
            siteLayout.Children.Add(questionLayout);

            var answerTitleLabel = new Label
            {
                Style = (Style)GetStaticResource("SettingsLabelStyle"),
                FontSize = 18,
                Text = Translate("AnswerLabel"),
                HorizontalOptions = LayoutOptions.Center
            };
            answerTitleLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            siteLayout.Children.Add(answerTitleLabel);

            var noAnswerLabel = new Label
            {
                FontSize = 20,
                FontFamily = GetFontResource("Montserrat-Regular"),
                HorizontalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "« " },
                        new Span { Text = Translate("NoAnswer") },
                        new Span { Text = " »" }
                    }
                }
            };
            noAnswerLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAnswer", converter: boolConverter));
            noAnswerLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            siteLayout.Children.Add(noAnswerLabel);

            var isOpenSpan = new Span();
            isOpenSpan.SetBinding(Span.TextProperty, new Binding("Site.IsOpen", converter: yesNoConverter));
            var answerLabel = new Label
            {
                FontSize = 20,
                FontFamily = GetFontResource("Montserrat-Medium"),
                HorizontalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString
                {
                    Spans = { new Span { Text = "« " }, isOpenSpan, new Span { Text = " »" } }
                }
            };
            answerLabel.SetBinding(VisualElement.IsVisibleProperty, "HasAnswer");
            answerLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            siteLayout.Children.Add(answerLabel);

            cardLayout.Children.Add(siteLayout);

            var card = new Xamarin.Forms.PancakeView.PancakeView
            {
                Style = (Style)GetStaticResource("PancakePageStyle"),
                Content = cardLayout
            };
            pageLayout.Children.Add(card);

            Content = new ScrollView
            {
                Content = pageLayout
            };
        }

        private SfButton CreateAnswerButton(string textKey, int column)
        {
            var button = new SfButton
            {
                HeightRequest = 125,
                WidthRequest = 150,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(25),
                HasShadow = true,
                BorderWidth = 1,
                BorderColor = Color.Gray,
                Text = Translate(textKey),
                TextColor = Color.White,
                FontSize = 50
            };
            // No goes in column 0 and Yes in column 1 of the two equal-width grid columns.
            Grid.SetColumn(button, column);
            button.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
            return button;
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to application-wide resources when the page has no entry for the key.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private string GetFontResource(string key)
        {
            var value = GetStaticResource(key);
            // The implicit conversion of OnPlatform<string> returns the value for the running
            // platform.
            if (value is OnPlatform<string> platformValue)
                return platformValue;
            // Any other non-string value yields null.
            return value as string;
        }
    }
}
