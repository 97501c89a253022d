/*
 * Builds the page's view tree in code. Resources is filled with merged style dictionaries and
 * converters before any FindStyle call. A pull-to-refresh then wraps a scroll view holding a stack
 * with the region picker, popups, title, search row, bound item list and a full-screen detail
 * popup. Names are registered in the name scope, and Content is set last.
 */
using FFImageLoading.Transformations;
using Pelberia.Mobile.ViewModels.Profile;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.Converters;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    public partial class ConcretePouringPage : ContentPage
    {
        #region Fields
        /// <summary>
        /// Refers back to the page itself and is assigned in InitializeComponent.
        /// </summary>
        private ConcretePouringPage concretePouringPage;
        private Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefresh;
        private StackLayout testLayout;
        private Syncfusion.SfPicker.XForms.SfPicker regionPicker;
        private SfPopupLayout actionsPopup;
        private SfPopupLayout calendarPopup;
        private Entry searchEntry;
        private SfPopupLayout popupSelectedConcretePouring;
        #endregion Fields

        #region InitializeComponent
        private void InitializeComponent()
        {
            var assembly = typeof(ConcretePouringPage).GetTypeInfo().Assembly;

            var resources = new ResourceDictionary();
            var concretePouringStyles = new ResourceDictionary();
            concretePouringStyles.SetAndLoadSource(new Uri("ConcretePouringStyles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Profile/ConcretePouring/ConcretePouringStyles.xaml", assembly, null);
            resources.MergedDictionaries.Add(concretePouringStyles);
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("../../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Styles.xaml", assembly, null);
            resources.MergedDictionaries.Add(styles);
            resources.Add("DisplayDateConverter", new DisplayDateConverter());
            resources.Add("NegateBooleanConverter", new NegateBooleanConverter());
            resources.Add("StringVisibleNotEmptyConverter", new StringVisibleNotEmptyConverter());
            resources.Add("ConcretePouringIconTextConverter", new ConcretePouringIconTextConverter());
            resources.Add("ConcretePouringStateIconTextConverter", new ConcretePouringStateIconTextConverter());
            resources.Add("ConcretePouringIconBackgroundColorConverter", new ConcretePouringIconBackgroundColorConverter());
            resources.Add("ConcretePouringIconColorConverter", new ConcretePouringIconColorConverter());
            resources.Add("ConcretePouringIconBorderConverter", new ConcretePouringIconBorderConverter());
            Resources = resources;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0);

            concretePouringPage = this;

            // Pull to refresh
            pullToRefresh = new Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh
            {
                IsRefreshing = false,
                PullingThreshold = 200,
                RefreshContentHeight = 30,
                RefreshContentThreshold = 30,
                RefreshContentWidth = 30,
                TransitionMode = Syncfusion.SfPullToRefresh.XForms.TransitionType.SlideOnTop
            };
            pullToRefresh.Refreshing += PullToRefresh_OnRefreshing;

            var scrollView = new ScrollView();

            testLayout = new StackLayout
            {
                Style = FindStyle("BackgroundPageStyle")
            };

            // Region picker
            regionPicker = new Syncfusion.SfPicker.XForms.SfPicker
            {
                HeaderText = Translate("SelectRegion"),
                DisplayMemberPath = "Name",
                IsOpen = false,
                PickerMode = Syncfusion.SfPicker.XForms.PickerMode.Dialog,
                ShowFooter = true,
                HeaderTextColor = Color.White
            };
            regionPicker.SetBinding(Syncfusion.SfPicker.XForms.SfPicker.ItemsSourceProperty, "Regions");
            regionPicker.OkButtonClicked += RegionPicker_OnOkButtonClicked;
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.HeaderBackgroundColorProperty, "PelberiaColor");
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.BackgroundColorProperty, "BackgroundPopupColor");
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.SelectedItemTextColorProperty, "PelberiaColor");
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.CancelButtonTextColorProperty, "PelberiaColor");
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.OKButtonTextColorProperty, "PelberiaColor");
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.CancelButtonBackgroundColorProperty, "BackgroundPopupColor");
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.OKButtonBackgroundColorProperty, "BackgroundPopupColor");
            regionPicker.SetDynamicResource(Syncfusion.SfPicker.XForms.SfPicker.UnSelectedItemTextColorProperty, "LabelItemColor");
            testLayout.Children.Add(regionPicker);

            // Actions popup
            actionsPopup = new SfPopupLayout();
            actionsPopup.Opened += ActionsPopup_OnOpened;
            var actionsPopupView = new PopupView
            {
                AutoSizeMode = AutoSizeMode.Width,
                ShowFooter = false,
                ShowHeader = false,
                AnimationDuration = 0,
                BackgroundColor = Color.Transparent,
                PopupStyle = new PopupStyle { BorderColor = Color.Transparent }
            };
            ActionsPopupTemplate actionsTemplateLoader = null;
            var actionsTemplate = new DataTemplate(() => actionsTemplateLoader.LoadDataTemplate());
            actionsTemplateLoader = new ActionsPopupTemplate
            {
                parentValues = new object[] { actionsTemplate, actionsPopupView, actionsPopup, testLayout, scrollView, pullToRefresh, this },
                root = this
            };
            actionsPopupView.ContentTemplate = actionsTemplate;
            actionsPopup.PopupView = actionsPopupView;
            testLayout.Children.Add(actionsPopup);

            // Page title
            var pageTitle = new StandardPageTitle
            {
                Title = Translate("HoursWorkedApprobation")
            };
            pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF678");
            testLayout.Children.Add(pageTitle);

            // Calendar popup
            calendarPopup = new SfPopupLayout();
            var calendarPopupView = new PopupView
            {
                ShowFooter = false,
                ShowHeader = false,
                HeightRequest = 400,
                AnimationDuration = 0,
                PopupStyle = new PopupStyle { BorderColor = Color.Transparent }
            };
            CalendarPopupTemplate calendarTemplateLoader = null;
            var calendarTemplate = new DataTemplate(() => calendarTemplateLoader.LoadDataTemplate());
            calendarTemplateLoader = new CalendarPopupTemplate
            {
                parentValues = new object[] { calendarTemplate, calendarPopupView, calendarPopup, testLayout, scrollView, pullToRefresh, this },
                root = this
            };
            calendarPopupView.ContentTemplate = calendarTemplate;
            calendarPopup.PopupView = calendarPopupView;
            testLayout.Children.Add(calendarPopup);

            // Search bar and list
            var pancake = new Xamarin.Forms.PancakeView.PancakeView
            {
                Style = FindStyle("PancakePageStyle")
            };
            pancake.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPageColor");

            var pancakeContent = new StackLayout();

            var searchGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(45) },
                    new ColumnDefinition { Width = new GridLength(45) }
                }
            };

            var searchInputLayout = new Syncfusion.XForms.TextInputLayout.SfTextInputLayout
            {
                Style = FindStyle("InputLayoutStyle")
            };
            Grid.SetColumn(searchInputLayout, 0);
            searchInputLayout.SetValue(Layout.PaddingProperty, new Thickness(10, 0));
            searchInputLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");

            var searchIcon = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 25,
                Style = FindStyle("MaterialIcon"),
                Text = "\uF349"
            };
            searchIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            searchInputLayout.LeadingView = searchIcon;

            var clearSearchIcon = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 25,
                Style = FindStyle("MaterialIcon"),
                Text = "\uF159"
            };
            clearSearchIcon.SetBinding(IsVisibleProperty, "SearchPanelVisible");
            clearSearchIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var clearSearchTap = new TapGestureRecognizer();
            clearSearchTap.Tapped += ClearSearch_OnTapped;
            clearSearchIcon.GestureRecognizers.Add(clearSearchTap);
            searchInputLayout.TrailingView = clearSearchIcon;

            searchEntry = new Entry
            {
                FontSize = 16,
                Placeholder = Translate("Search"),
                Margin = new Thickness(0, 0, 0, 5)
            };
            searchEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");
            searchEntry.SetDynamicResource(Entry.TextColorProperty, "LabelItemColor");
            searchEntry.TextChanged += TxtSearchEditor_OnTextChanged;
            searchInputLayout.InputView = searchEntry;
            searchGrid.Children.Add(searchInputLayout);

            var filterIcon = new Label
            {
                FontSize = 30,
                Style = FindStyle("MaterialIcon"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "\uF232"
            };
            Grid.SetColumn(filterIcon, 1);
            filterIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += Filter_OnTapped;
            filterIcon.GestureRecognizers.Add(filterTap);
            searchGrid.Children.Add(filterIcon);

            var calendarIcon = new Label
            {
                FontSize = 30,
                Style = FindStyle("MaterialIcon"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "\uF0ED"
            };
            Grid.SetColumn(calendarIcon, 2);
            calendarIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var calendarTap = new TapGestureRecognizer();
            calendarTap.Tapped += Calendar_OnTapped;
            calendarIcon.GestureRecognizers.Add(calendarTap);
            searchGrid.Children.Add(calendarIcon);

            pancakeContent.Children.Add(searchGrid);

            var itemsLayout = new StackLayout();
            itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "FilteredModels");
            ConcretePouringItemTemplate itemTemplateLoader = null;
            var itemTemplate = new DataTemplate(() => itemTemplateLoader.LoadDataTemplate());
            itemTemplateLoader = new ConcretePouringItemTemplate
            {
                parentValues = new object[] { itemTemplate, itemsLayout, pancakeContent, pancake, testLayout, scrollView, pullToRefresh, this },
                root = this
            };
            BindableLayout.SetItemTemplate(itemsLayout, itemTemplate);
            pancakeContent.Children.Add(itemsLayout);

            pancake.Content = pancakeContent;
            testLayout.Children.Add(pancake);

            // Selected concrete pouring popup
            popupSelectedConcretePouring = new SfPopupLayout();
            popupSelectedConcretePouring.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPopupColor");
            popupSelectedConcretePouring.SetValue(Layout.PaddingProperty, Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 2, 0) : new Thickness(0));
            var selectedPopupView = new PopupView
            {
                ShowFooter = false,
                IsFullScreen = true
            };
            selectedPopupView.SetBinding(PopupView.HeaderTitleProperty, "SelectedConcretePouring.CompleteProjectInfos");
            selectedPopupView.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPopupColor");
            var selectedPopupStyle = new PopupStyle
            {
                HeaderTextColor = Color.White
            };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)selectedPopupStyle).SetDynamicResource(PopupStyle.HeaderBackgroundColorProperty, "PelberiaColor");
            selectedPopupView.PopupStyle = selectedPopupStyle;
            SelectedConcretePouringTemplate selectedTemplateLoader = null;
            var selectedTemplate = new DataTemplate(() => selectedTemplateLoader.LoadDataTemplate());
            selectedTemplateLoader = new SelectedConcretePouringTemplate
            {
                parentValues = new object[] { selectedTemplate, selectedPopupView, popupSelectedConcretePouring, testLayout, scrollView, pullToRefresh, this },
                root = this
            };
            selectedPopupView.ContentTemplate = selectedTemplate;
            popupSelectedConcretePouring.PopupView = selectedPopupView;
            testLayout.Children.Add(popupSelectedConcretePouring);

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("concretePouringPage", this);
            nameScope.RegisterName("pullToRefresh", pullToRefresh);
            nameScope.RegisterName("testLayout", testLayout);
            nameScope.RegisterName("regionPicker", regionPicker);
            nameScope.RegisterName("actionsPopup", actionsPopup);
            nameScope.RegisterName("calendarPopup", calendarPopup);
            nameScope.RegisterName("searchEntry", searchEntry);
            nameScope.RegisterName("popupSelectedConcretePouring", popupSelectedConcretePouring);

            scrollView.Content = testLayout;
            pullToRefresh.PullableContent = scrollView;
            Content = pullToRefresh;
        }

        private static string Translate(string text)
        {
            return new TranslateExtension { Text = text }.ProvideValue(null) as string;
        }

        private Style FindStyle(string key)
        {
            object value = null;
            // Page resources take precedence over application resources; a missing key, no current
            // application or a non-Style value yields null.
            if (Resources.TryGetValue(key, out value) || Application.Current?.Resources?.TryGetValue(key, out value) == true)
                return value as Style;
            return null;
        }
        #endregion InitializeComponent
    }
}
