/*
 * Builds the main page's visual tree in code: a grid whose upper row stacks six content views,
 * with only the news feed visible at first, and whose 40-unit lower row holds a row of tab
 * buttons. CreateTabMenu makes each tab, attaching a tap handler that carries the tab's index
 * string and binding the icon colour to TabMenuSelected through a converter given that same index.
 * Two tabs also get a count badge. A translucent grey overlay with a busy indicator covers the
 * page and starts hidden. Styles and converters come from FindResource, so Resources must be
 * assigned before any tab is built.
 */
using System;
using System.Reflection;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views
{
    public partial class FramePage : ContentPage
    {
        private StackLayout mainLayout;
        private Grid gridFrame;
        private StackLayout dataLayout;
        private NewsFeed.NewsFeedListView newsFeedListView;
        private Profile.ProfileView profileView;
        private Formations.TrainingView trainingView;
        private Event.EventList2View eventListView;
        private Menu.MenuView menuView;
        private Punch.PunchView punchView;
        private FlexLayout tabMenuLayout;
        /// <summary>
        /// Kept as a field so its visibility can be switched later; it starts hidden and sits
        /// between the index 2 and index 3 tabs.
        /// </summary>
        private StackLayout punchTabMenu;
        /// <summary>
        /// Overlay added to the AbsoluteLayout after mainLayout, so when shown it is drawn on top
        /// of the whole page.
        /// </summary>
        private StackLayout aiLayout;

        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Styles.xaml", typeof(FramePage).GetTypeInfo().Assembly, null);

            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(styles);
            resources.Add("greaterThanZeroConverter", new GreaterThanZeroConverter());
            resources.Add("DisplayTabMenuConverter", new DisplayTabMenuConverter());
            Resources = resources;

            SetValue(NavigationPage.HasNavigationBarProperty, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var rootLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "PelberiaColor");
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            gridFrame = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,40"),
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            gridFrame.SetDynamicResource(VisualElement.BackgroundProperty, "BackgroundPageColor");

            dataLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            newsFeedListView = new NewsFeed.NewsFeedListView();
            profileView = new Profile.ProfileView();
            trainingView = new Formations.TrainingView();
            eventListView = new Event.EventList2View();
            menuView = new Menu.MenuView();
            punchView = new Punch.PunchView();

            AddDataView(newsFeedListView, true);
            AddDataView(profileView, false);
            AddDataView(trainingView, false);
            AddDataView(eventListView, false);
            AddDataView(menuView, false);
            AddDataView(punchView, false);

            gridFrame.Children.Add(dataLayout);

            tabMenuLayout = new FlexLayout
            {
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.SpaceBetween,
                AlignItems = FlexAlignItems.Center,
                Padding = new Thickness(8, 7, 8, 0),
                HeightRequest = 40
            };
            Grid.SetRow(tabMenuLayout, 1);
            tabMenuLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPageColor");

            tabMenuLayout.Children.Add(CreateTabMenu("0", "\uE90E", 26, "FontPelberia"));
            tabMenuLayout.Children.Add(CreateTabMenu("1", "\uE902", 30, "FontPelberia", "NbAlert"));
            tabMenuLayout.Children.Add(CreateTabMenu("2", "\uE903", 30, "FontPelberia"));

            punchTabMenu = CreateTabMenu("6", "\uF51B", 30, "MaterialIcon");
            punchTabMenu.IsVisible = false;
            tabMenuLayout.Children.Add(punchTabMenu);

            tabMenuLayout.Children.Add(CreateTabMenu("3", "\uE904", 30, "FontPelberia"));
            tabMenuLayout.Children.Add(CreateTabMenu("5", "\uE905", 30, "FontPelberia", "NbMenuAlert"));

            gridFrame.Children.Add(tabMenuLayout);
            mainLayout.Children.Add(gridFrame);
            rootLayout.Children.Add(mainLayout);

            aiLayout = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Color.Gray,
                Opacity = 0.9,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(aiLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(aiLayout, AbsoluteLayoutFlags.All);

            var busyIndicator = new SfBusyIndicator
            {
                EnableAnimation = true,
                IsBusy = true,
                AnimationType = AnimationTypes.Ball,
                Title = (string)new TranslateExtension { Text = "PleaseWait" }.ProvideValue(null),
                ViewBoxHeight = 100,
                ViewBoxWidth = 100,
                Duration = 0.5f,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            aiLayout.Children.Add(busyIndicator);
            rootLayout.Children.Add(aiLayout);

            Content = rootLayout;
        }

        void AddDataView(View view, bool isVisible)
        {
            view.IsVisible = isVisible;
            view.VerticalOptions = LayoutOptions.FillAndExpand;
            view.HorizontalOptions = LayoutOptions.FillAndExpand;
            dataLayout.Children.Add(view);
        }

        StackLayout CreateTabMenu(string menuIndex, string glyph, double fontSize, string fontStyleKey, string badgePath = null)
        {
            var tabMenu = new StackLayout
            {
                Style = (Style)FindResource("TabMenuStyle")
            };

            var tapGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var tapGesture = new TapGestureRecognizer
            {
                CommandParameter = menuIndex
            };
            tapGesture.Tapped += Menu_OnTapped;
            tapGrid.GestureRecognizers.Add(tapGesture);

            var iconGrid = new Grid
            {
                Style = (Style)FindResource("TabMenuGridStyle")
            };

            var iconLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var iconLabel = new Label
            {
                FontSize = fontSize
            };
            iconLabel.SetBinding(Label.TextColorProperty, new Binding("TabMenuSelected", converter: (IValueConverter)FindResource("DisplayTabMenuConverter"), converterParameter: menuIndex));
            iconLabel.Style = (Style)FindResource(fontStyleKey);
            iconLabel.Text = glyph;

            iconLayout.Children.Add(iconLabel);
            iconGrid.Children.Add(iconLayout);
            tapGrid.Children.Add(iconGrid);

            // The badge appears only when the bound value passes greaterThanZeroConverter, and its
            // label shows that value directly.
            if (badgePath != null)
            {
                var badge = new Xamarin.Forms.PancakeView.PancakeView();
                badge.SetBinding(VisualElement.IsVisibleProperty, new Binding(badgePath, converter: (IValueConverter)FindResource("greaterThanZeroConverter")));
                badge.Style = (Style)FindResource("TabMenuBadgeStyle");

                var badgeLabel = new Label();
                badgeLabel.SetBinding(Label.TextProperty, new Binding(badgePath));
                badgeLabel.Style = (Style)FindResource("TabMenuBadgeLabelStyle");

                badge.Content = badgeLabel;
                tapGrid.Children.Add(badge);
            }

            tabMenu.Children.Add(tapGrid);
            return tabMenu;
        }

        /// <summary>
        /// Looks in the page's dictionary first, then the application's, and returns null if
        /// neither holds the key, so callers' casts give null instead of throwing.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
