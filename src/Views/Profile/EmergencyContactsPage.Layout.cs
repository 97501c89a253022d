/*
 * Builds the page in code: it merges shared styles, reuses the page XAML's content as the edit
 * popup form, then stacks a title, a hidden full-screen popup, an add icon, a swipeable contact
 * list bound to ModifiedContacts, a send button enabled by HasModification, and a spinner.
 */
using System;
using System.Reflection;
using FFImageLoading.Transformations;
using Plugin.Connectivity;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels.Profile;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class EmergencyContactsPage : ContentPage
    {
        #region Private Members

        private bool _isSwipping;

        private SfPopupLayout editPopup;
        private SfListView lstContacts;
        private SfButton btnSend;
        private ActivityIndicator ActivitySpinner;
        private View editForm;

        #endregion

        #region Layout

        /// <summary>
        /// Styles must be merged into Resources before any FindResource call below, or page-level
        /// style lookups miss.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("../Styles.xaml", UriKind.Relative), "Views/Styles.xaml",
                typeof(EmergencyContactsPage).GetTypeInfo().Assembly, null);
            Resources.MergedDictionaries.Add(styles);
            Resources.Add("StringVisibleNotEmptyConverter", new StringVisibleNotEmptyConverter());

            // Le XAML de la page tient le formulaire de la popup d'édition
            editForm = this.LoadFromXaml(typeof(EmergencyContactsPage)).Content;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0);

            var rootLayout = new StackLayout
            {
                Style = (Style)FindResource("BackgroundPageStyle")
            };

            var pageTitle = new StandardPageTitle
            {
                Title = Translate("EmergencyContacts"),
                StyleIcon = (Style)FindResource("FontAwesomeIconFill")
            };
            pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF007");
            rootLayout.Children.Add(pageTitle);

            editPopup = new SfPopupLayout
            {
                IsVisible = false,
                StaysOpen = true,
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 2, 0) : new Thickness(0)
            };
            editPopup.SetDynamicResource(BackgroundColorProperty, "BackgroundPopupColor");
            editPopup.Closing += EditPopup_OnClosing;

            var popupStyle = new PopupStyle
            {
                BorderColor = Color.Transparent
            };
            popupStyle.SetDynamicResource(PopupStyle.HeaderBackgroundColorProperty, "BackgroundPopupColor");
            popupStyle.SetDynamicResource(PopupStyle.HeaderTextColorProperty, "LabelItemColor");

            var popupView = new PopupView
            {
                AutoSizeMode = AutoSizeMode.Height,
                ShowFooter = false,
                ShowHeader = true,
                IsFullScreen = true,
                HeaderTitle = "",
                PopupStyle = popupStyle,
                ContentTemplate = new DataTemplate(LoadEditPopupTemplate)
            };
            popupView.SetDynamicResource(BackgroundColorProperty, "BackgroundPopupColor");
            editPopup.PopupView = popupView;
            rootLayout.Children.Add(editPopup);

            var contentLayout = new StackLayout();

            var addLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 50,
                Style = (Style)FindResource("MaterialIcon"),
                Text = "\uF417"
            };
            addLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var addTap = new TapGestureRecognizer();
            addTap.Tapped += Adding_OnTapped;
            addLabel.GestureRecognizers.Add(addTap);
            contentLayout.Children.Add(addLabel);

            lstContacts = new SfListView
            {
                ItemSize = 60,
                AutoFitMode = AutoFitMode.DynamicHeight,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                AllowSwiping = true,
                ItemTemplate = new DataTemplate(LoadContactItemTemplate),
                RightSwipeTemplate = new DataTemplate(LoadSwipeActionsTemplate)
            };
            lstContacts.SetBinding(SfListView.ItemsSourceProperty, "ModifiedContacts");
            lstContacts.SwipeStarted += LstContacts_OnSwipeStarted;
            lstContacts.SwipeEnded += LstContacts_OnSwipeEnded;
            contentLayout.Children.Add(lstContacts);

            btnSend = new SfButton
            {
                HeightRequest = 50,
                WidthRequest = 200,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(25),
                HasShadow = true,
                BorderWidth = 1,
                BorderColor = Color.Gray,
                Text = Translate("Send")
            };
            btnSend.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
            btnSend.Clicked += ButSendModification_OnClicked;
            btnSend.SetBinding(IsEnabledProperty, "HasModification");
            contentLayout.Children.Add(btnSend);

            ActivitySpinner = new ActivityIndicator
            {
                Color = Color.Black,
                IsRunning = false
            };
            contentLayout.Children.Add(ActivitySpinner);

            var pancake = new PancakeView
            {
                Style = (Style)FindResource("PancakePageStyle"),
                Content = contentLayout
            };
            rootLayout.Children.Add(pancake);

            Content = rootLayout;
        }

        private object FindResource(string key)
        {
            // Page resources win over application resources with the same key.
            if (Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current?.Resources[key];
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Every popup content creation returns this one form instance.
        /// </summary>
        private object LoadEditPopupTemplate() => editForm;

        private object LoadContactItemTemplate() => new ContactItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

        private object LoadSwipeActionsTemplate() => new SwipeActionsTemplate { root = this }.LoadDataTemplate();

        #endregion
    }
}
