/*
 * Builds the page's view tree in code, merging shared styles and adding a converter first so
 * static lookups resolve. A date-picker dialog with custom Cancel/OK labels, the photo frame,
 * camera button, expiration date and a disabled Save button follow. A hidden gray busy overlay
 * shares the form's AbsoluteLayout cell, covering it when shown.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Pickers;
using Pelberia.Mobile.Enums;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels.Profile;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class CCQCardPicturePage : ContentPage
    {
        private SfDatePicker datepicker;
        private StackLayout mainLayout;
        private Image PhotoImage;
        private SfButton btnSave;
        private StackLayout aiLayout;

        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("../../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Styles.xaml", typeof(CCQCardPicturePage).Assembly, null);
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(styles);
            Resources.Add("DisplayExpirationDateCCQConverter", new DisplayExpirationDateCCQConverter());

            var pageLayout = new StackLayout
            {
                Style = (Style)GetStaticResource("BackgroundPageStyle"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            datepicker = new SfDatePicker
            {
                HeaderText = Translate("SelectDate"),
                PickerMode = PickerMode.Dialog,
                Format = DateFormat.MM_dd_yyyy,
                ShowFooter = true,
                DayHeaderText = Translate("Day"),
                MonthHeaderText = Translate("Month"),
                YearHeaderText = Translate("Year"),
                PickerHeight = 400,
                PickerWidth = 300,
                HeaderTextColor = Color.White,
                ColumnHeaderTextColor = Color.White
            };
            datepicker.SetBinding(SfDatePicker.MaximumDateProperty, "MaxDate");
            datepicker.SetBinding(SfDatePicker.MinimumDateProperty, "MinDate");
            datepicker.SetDynamicResource(SfDatePicker.HeaderBackgroundColorProperty, "PelberiaColor");
            datepicker.SetDynamicResource(SfDatePicker.BackgroundColorProperty, "BackgroundPopupColor");
            datepicker.SetDynamicResource(SfDatePicker.SelectedItemTextColorProperty, "PelberiaColor");
            datepicker.SetDynamicResource(SfDatePicker.CancelButtonTextColorProperty, "PelberiaColor");
            datepicker.SetDynamicResource(SfDatePicker.OKButtonTextColorProperty, "PelberiaColor");
            datepicker.SetDynamicResource(SfDatePicker.CancelButtonBackgroundColorProperty, "BackgroundPopupColor");
            datepicker.SetDynamicResource(SfDatePicker.OKButtonBackgroundColorProperty, "BackgroundPopupColor");
            datepicker.SetDynamicResource(SfDatePicker.UnselectedItemTextColorProperty, "LabelItemColor");
            datepicker.SetDynamicResource(SfDatePicker.ColumnHeaderBackgroundColorProperty, "PelberiaColor");

            var cancelLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Text = Translate("Cancel"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 10, 40, 0)
            };
            cancelLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += CancelChooseDate;
            cancelLabel.GestureRecognizers.Add(cancelTap);

            var okLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Text = Translate("OkButton"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 10, 40, 0)
            };
            okLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var okTap = new TapGestureRecognizer();
            okTap.Tapped += ConfirmChooseDate;
            okLabel.GestureRecognizers.Add(okTap);

            var footerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            footerGrid.Children.Add(cancelLabel, 0, 0);
            footerGrid.Children.Add(okLabel, 1, 0);

            datepicker.FooterView = new StackLayout { Children = { footerGrid } };
            pageLayout.Children.Add(datepicker);

            var pageTitle = new Pelberia.Mobile.Controls.StandardPageTitle
            {
                Title = Translate("CCQCard"),
                StyleIcon = (Style)GetStaticResource("FontAwesomeIconFill")
            };
            pageTitle.SetValue(Pelberia.Mobile.Controls.StandardPageTitle.TextIconProperty, "\uF2C2");
            pageLayout.Children.Add(pageTitle);

            PhotoImage = new Image();

            var photoFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 10,
                Margin = new Thickness(15, 15, 15, 0),
                MinimumHeightRequest = 100,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Children = { PhotoImage }
                }
            };
            photoFrame.SetDynamicResource(Frame.BorderColorProperty, "LabelItemColor");

            var cameraIcon = new Label
            {
                TextColor = Color.White,
                FontSize = 50,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)GetStaticResource("MaterialIcon"),
                Text = "\uF100"
            };

            var cameraButton = new Xamarin.Forms.PancakeView.PancakeView
            {
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new CornerRadius(37),
                WidthRequest = 75,
                HeightRequest = 75,
                Margin = new Thickness(0, -40, 0, 0),
                Content = cameraIcon
            };
            cameraButton.SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, "PelberiaColor");
            cameraButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "ShowButton");
            var cameraTap = new TapGestureRecognizer();
            cameraTap.Tapped += CameraButton_OnClicked;
            cameraButton.GestureRecognizers.Add(cameraTap);

            var expirationTitleLabel = new Label
            {
                Text = Translate("ExpirationDate"),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            expirationTitleLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            expirationTitleLabel.SetValue(Label.FontFamilyProperty, GetStaticResource("Montserrat-Medium"));

            var expirationDateLabel = new Label
            {
                Style = (Style)GetStaticResource("PhoneNumberLabel"),
                FontSize = 22,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            expirationDateLabel.SetBinding(Label.TextProperty, new Binding("ExpirationDate", converter: (IValueConverter)GetStaticResource("DisplayExpirationDateCCQConverter"), converterParameter: "yyyy-MM-dd"));
            var expirationTap = new TapGestureRecognizer();
            expirationTap.Tapped += TapGestureRecognizer_OnTapped;
            expirationDateLabel.GestureRecognizers.Add(expirationTap);

            var expirationMessageLabel = new Label
            {
                Text = Translate("ExpirationCCQCardMessage"),
                FontSize = 12,
                Padding = new Thickness(10, 0)
            };
            expirationMessageLabel.SetValue(Label.FontFamilyProperty, GetStaticResource("Montserrat-Regular"));
            expirationMessageLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");

            btnSave = new SfButton
            {
                Margin = new Thickness(0, 10, 0, 0),
                HeightRequest = 50,
                WidthRequest = 200,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(25),
                HasShadow = true,
                BorderWidth = 1,
                BorderColor = Color.Gray,
                Text = Translate("Save"),
                IsEnabled = false
            };
            FlexLayout.SetAlignSelf(btnSave, FlexAlignSelf.Center);
            btnSave.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
            btnSave.Clicked += SaveButton_OnClicked;

            mainLayout = new StackLayout
            {
                Children =
                {
                    photoFrame,
                    cameraButton,
                    expirationTitleLabel,
                    expirationDateLabel,
                    expirationMessageLabel,
                    btnSave
                }
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            aiLayout = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Color.Gray,
                Opacity = 0.9,
                Children =
                {
                    new SfBusyIndicator
                    {
                        EnableAnimation = true,
                        IsBusy = true,
                        AnimationType = default(AnimationTypes),
                        Title = Translate("CCQCardProcessing"),
                        ViewBoxHeight = 100,
                        ViewBoxWidth = 100,
                        Duration = 0.5f,
                        TextColor = Color.Black,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(aiLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(aiLayout, AbsoluteLayoutFlags.All);

            var contentLayout = new AbsoluteLayout();
            contentLayout.Children.Add(mainLayout);
            contentLayout.Children.Add(aiLayout);

            var pagePanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                Style = (Style)GetStaticResource("PancakePageStyle"),
                Content = new Xamarin.Forms.ScrollView { Content = contentLayout }
            };
            pageLayout.Children.Add(pagePanel);

            Content = pageLayout;
        }

        /// <summary>
        /// Checks page resources first, then application resources; a key missing from both makes
        /// the application indexer throw.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return value;

            return Xamarin.Forms.Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
