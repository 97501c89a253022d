/*
 * Builds the worker page's view tree in code: a translated title and a tab view in a pancake
 * container, with tabs for workers, construction roles, sectors or buildings, and skills.
 * CreateListView and CreateTabItem build each list tab, bind it to a view-model path and tie its
 * colors to the accent resource. Resources must be assigned before any FindStaticResource call,
 * because lookups search page resources first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.Controls.Workers;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    [XamlFilePath("Views\\Profile\\Schedule\\WorkerPage.xaml")]
    public partial class WorkerPage : ContentPage
    {
        private const string AccentColorKey = "PelberiaColor";
        private const string TabFontFamilyKey = "Montserrat-Medium";
        private SfListView listView, sectorListView, buildingListView, listViewSkill;

        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(
                new Uri("../../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute),
                "Views/Styles.xaml",
                typeof(WorkerPage).GetTypeInfo().Assembly,
                null);

            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(styles);
            resources.Add("StringNoRoleIfEmptyConverter", new StringNoRoleIfEmptyConverter());
            Resources = resources;

            NavigationPage.SetHasNavigationBar(this, true);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0);

            var layout = new StackLayout
            {
                Style = (Style)FindStaticResource("BackgroundPageStyle")
            };

            var pageTitle = new StandardPageTitle
            {
                Title = TranslateText("Worker")
            };
            pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF00E");
            layout.Children.Add(pageTitle);

            var pancake = new PancakeView
            {
                Style = (Style)FindStaticResource("PancakePageStyle")
            };

            var indicator = new SelectionIndicatorSettings
            {
                StrokeThickness = 3
            };
            SetAccentColor(indicator, SelectionIndicatorSettings.ColorProperty);

            var tabView = new SfTabView
            {
                VisibleHeaderCount = 4,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TabWidthMode = TabWidthMode.BasedOnText,
                SelectionIndicatorSettings = indicator
            };

            var workersList = new WorkersList();
            workersList.SetBinding(WorkersList.WorkersProperty, "Workers");
            tabView.Items.Add(CreateTabItem("Worker", workersList));

            listView = CreateListView("listView", "ConstructionRoles", CreateWorkersRoleTemplate().CreateContent);
            tabView.Items.Add(CreateTabItem("ConstructionRole", listView));

            sectorListView = CreateListView("sectorListView", "Sectors", CreateSectorTemplate().CreateContent);
            var sectorsTab = CreateTabItem("Sectors", sectorListView);
            sectorsTab.SetBinding(
                SfTabItem.IsVisibleProperty,
                new Binding("BuildingMode", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));
            tabView.Items.Add(sectorsTab);

            buildingListView = CreateListView("buildingListView", "Buildings", CreateBuildingItemTemplate().CreateContent);
            var buildingsTab = CreateTabItem("Buildings", buildingListView);
            buildingsTab.SetBinding(SfTabItem.IsVisibleProperty, "BuildingMode");
            tabView.Items.Add(buildingsTab);

            listViewSkill = CreateListView("listViewSkill", "Skills", LoadDataTemplate().CreateContent);
            tabView.Items.Add(CreateTabItem("Skills", listViewSkill));

            pancake.Content = tabView;
            layout.Children.Add(pancake);

            Content = layout;
        }

        private SfTabItem CreateTabItem(string titleKey, View content)
        {
            var tabItem = new SfTabItem
            {
                Title = TranslateText(titleKey),
                TitleFontSize = 18,
                TitleFontFamily = (string)FindStaticResource(TabFontFamilyKey),
                Content = content
            };
            // Both title and selection colors follow the accent resource.
            SetAccentColor(tabItem, SfTabItem.TitleFontColorProperty);
            SetAccentColor(tabItem, SfTabItem.SelectionColorProperty);
            return tabItem;
        }

        private static SfListView CreateListView(string styleId, string itemsPath, Func<object> loadTemplate)
        {
            var list = new SfListView
            {
                StyleId = styleId,
                ItemSize = 70,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(25, 5, 25, 5),
                ItemSpacing = new Thickness(0, 0, 0, 15),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemTemplate = new DataTemplate(loadTemplate)
            };
            // The path resolves against the inherited BindingContext, so each list reads its items
            // from the page's view model.
            list.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
            return list;
        }

        /// <summary>
        /// Page resources win over application resources; a key found in neither throws, failing
        /// page construction.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private static string TranslateText(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// A dynamic resource reference makes the property update whenever the dictionary entry for
        /// the accent key is replaced.
        /// </summary>
        private static void SetAccentColor(BindableObject target, BindableProperty property)
        {
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)target).SetDynamicResource(property, AccentColorKey);
        }
    }
}
