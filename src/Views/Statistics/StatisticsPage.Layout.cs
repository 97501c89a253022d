/*
 * Builds the statistics page's view tree in code. Shared styles are loaded into page resources,
 * then a pull-to-refresh wraps a title and a scrolling panel that holds gradient stat cards, two
 * sort buttons and a training list. Texts bind to paths under "Model", and fonts and styles come
 * from resource lookups that need Resources assigned first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Pelberia.Mobile.Controls;
using Pelberia.Mobile.ViewModels.Statistics;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Statistics
{
    public partial class StatisticsPage : ContentPage
    {
        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(
                new Uri("../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute),
                "Views/Styles.xaml",
                typeof(StatisticsPage).GetTypeInfo().Assembly,
                null);

            var pageResources = new ResourceDictionary();
            pageResources.MergedDictionaries.Add(styles);
            pageResources.Add("trainingNameConverter", new StatsTrainingNameConverter());
            Resources = pageResources;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0);

            pullToRefresh = new SfPullToRefresh
            {
                IsRefreshing = false,
                PullingThreshold = 200,
                RefreshContentHeight = 30,
                RefreshContentThreshold = 30,
                RefreshContentWidth = 30,
                TransitionMode = TransitionType.SlideOnTop
            };
            pullToRefresh.Refreshing += PullToRefresh_OnRefreshing;

            var pageLayout = new StackLayout
            {
                Style = (Style)FindStaticResource("BackgroundPageStyle")
            };

            var pageTitle = new StandardPageTitle
            {
                Title = Translate("Statistics"),
                StyleIcon = (Style)FindStaticResource("FontAwesomeIconFill")
            };
            pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF080");
            pageLayout.Children.Add(pageTitle);

            var scrollView = new ScrollView();
            var pancakeView = new Xamarin.Forms.PancakeView.PancakeView
            {
                Style = (Style)FindStaticResource("PancakePageStyle")
            };
            var contentLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 10, 20)
            };

            // Employees linked to the app
            var linkedGrid = new Grid();
            linkedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            linkedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var linkedBackground = CreateGradientView("#348AC7", "#7474BF");
            Grid.SetRow(linkedBackground, 0);
            Grid.SetRowSpan(linkedBackground, 2);
            linkedGrid.Children.Add(linkedBackground);

            var linkedTitleLabel = new Label
            {
                TextColor = new Color(1, 1, 1, 0.8),
                Text = Translate("EmployeeLinkApp"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                FontFamily = FindFontFamily("Montserrat-SemiBold")
            };
            Grid.SetRow(linkedTitleLabel, 0);
            linkedGrid.Children.Add(linkedTitleLabel);

            var linkedValueLabel = new Label
            {
                TextColor = Color.White,
                Text = "67%",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 40,
                FontFamily = FindFontFamily("Montserrat-Bold")
            };
            Grid.SetRow(linkedValueLabel, 1);
            var linkedPercentSpan = new Span();
            linkedPercentSpan.SetBinding(Span.TextProperty, new Binding("Model.PercentEmployeesLinked"));
            var linkedFormattedText = new FormattedString();
            linkedFormattedText.Spans.Add(linkedPercentSpan);
            linkedFormattedText.Spans.Add(new Span { Text = "%" });
            linkedValueLabel.FormattedText = linkedFormattedText;
            linkedGrid.Children.Add(linkedValueLabel);

            contentLayout.Children.Add(linkedGrid);

            // Accumulated points and their cash value
            var pointsGrid = new Grid();
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var pointsBackground = CreateGradientView("#8EDEAD", "#43C6AC");
            Grid.SetRow(pointsBackground, 0);
            Grid.SetRowSpan(pointsBackground, 4);
            pointsGrid.Children.Add(pointsBackground);

            var pointsTitleLabel = new Label
            {
                TextColor = new Color(1, 1, 1, 0.8),
                Text = Translate("TotalAccumulatedPoints"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                FontFamily = FindFontFamily("Montserrat-SemiBold")
            };
            Grid.SetRow(pointsTitleLabel, 0);
            pointsGrid.Children.Add(pointsTitleLabel);

            var pointsValueLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 40,
                FontFamily = FindFontFamily("Montserrat-Bold")
            };
            Grid.SetRow(pointsValueLabel, 1);
            var pointsSpan = new Span();
            pointsSpan.SetBinding(Span.TextProperty, new Binding("Model.TotalPointsModel.TotalPoints", stringFormat: "{0:N0}"));
            var pointsFormattedText = new FormattedString();
            pointsFormattedText.Spans.Add(pointsSpan);
            pointsFormattedText.Spans.Add(new Span { Text = " pts" });
            pointsValueLabel.FormattedText = pointsFormattedText;
            pointsGrid.Children.Add(pointsValueLabel);

            var equalsLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 40,
                FontFamily = FindFontFamily("Montserrat-Bold"),
                Text = "="
            };
            Grid.SetRow(equalsLabel, 2);
            pointsGrid.Children.Add(equalsLabel);

            var cashValueLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 40,
                FontFamily = FindFontFamily("Montserrat-Bold")
            };
            Grid.SetRow(cashValueLabel, 3);
            cashValueLabel.SetBinding(Label.TextProperty, new Binding("Model.TotalPointsModel.TotalCashValue", stringFormat: "{0:C}"));
            pointsGrid.Children.Add(cashValueLabel);

            contentLayout.Children.Add(pointsGrid);

            // Completed videos
            var videosGrid = new Grid();
            videosGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var videosBackground = CreateGradientView("#FD9A77", "#FB827A");
            Grid.SetRow(videosBackground, 0);
            videosGrid.Children.Add(videosBackground);

            var videosLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                FontFamily = FindFontFamily("Montserrat-Bold"),
                Text = Translate("PercentageEmployeeWatchCompletedVideo")
            };
            videosGrid.Children.Add(videosLabel);

            contentLayout.Children.Add(videosGrid);

            // Sorting
            var sortGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 5, 0, 5),
                HeightRequest = 40
            };
            sortGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            sortGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            sortGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var sortByLabel = new Label
            {
                Text = Translate("SortBy"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(sortByLabel, 0);
            sortByLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
            sortGrid.Children.Add(sortByLabel);

            SfButtonSortByPercentage = new SfButton
            {
                BorderWidth = 1,
                BorderColor = Color.Gray,
                Text = Translate("Percentage")
            };
            Grid.SetColumn(SfButtonSortByPercentage, 1);
            SfButtonSortByPercentage.SetValue(Syncfusion.XForms.Border.SfBorder.HasShadowProperty, true);
            SfButtonSortByPercentage.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
            SfButtonSortByPercentage.Clicked += ButtonState_OnClicked;
            sortGrid.Children.Add(SfButtonSortByPercentage);

            sfButtonSortByName = new SfButton
            {
                BorderWidth = 1,
                BorderColor = Color.Gray,
                BackgroundColor = Color.LightGray,
                Text = Translate("Name")
            };
            Grid.SetColumn(sfButtonSortByName, 2);
            sfButtonSortByName.SetValue(Syncfusion.XForms.Border.SfBorder.HasShadowProperty, true);
            sfButtonSortByName.Clicked += ButtonState_OnClicked;
            sortGrid.Children.Add(sfButtonSortByName);

            contentLayout.Children.Add(sortGrid);

            // Completion per training
            TrainingCompletedViewSfListView = new SfListView
            {
                ItemSpacing = new Thickness(5, 0, 5, 2),
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSize = 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
            };
            TrainingCompletedViewSfListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Model.PercentTrainingsCompletedViewList"));

            var trainingItemTemplate = new DataTemplate();
            var templateLoader = new TrainingItemTemplate
            {
                parentValues = new object[]
                {
                    trainingItemTemplate,
                    TrainingCompletedViewSfListView,
                    contentLayout,
                    pancakeView,
                    scrollView,
                    pageLayout,
                    pullToRefresh,
                    this
                },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)trainingItemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            TrainingCompletedViewSfListView.ItemTemplate = trainingItemTemplate;
            contentLayout.Children.Add(TrainingCompletedViewSfListView);

            pancakeView.Content = contentLayout;
            scrollView.Content = pancakeView;
            pageLayout.Children.Add(scrollView);

            pullToRefresh.PullableContent = pageLayout;
            Content = pullToRefresh;
        }

        private static SfGradientView CreateGradientView(string startColor, string endColor)
        {
            var brush = new SfLinearGradientBrush();
            // Offsets 0 and 1 put the two colors at opposite ends of the brush.
            brush.GradientStops.Add(new SfGradientStop { Color = Color.FromHex(startColor), Offset = 0 });
            brush.GradientStops.Add(new SfGradientStop { Color = Color.FromHex(endColor), Offset = 1 });

            return new SfGradientView
            {
                BackgroundBrush = brush
            };
        }

        private static string Translate(string key)
        {
            // Reuses the XAML translation extension for text built in code, with no service
            // provider.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private string FindFontFamily(string key)
        {
            var value = FindStaticResource(key);
            // An OnPlatform value is cast through its conversion to the string for the running
            // platform.
            return value is OnPlatform<string> onPlatform ? (string)onPlatform : (string)value;
        }

        private object FindStaticResource(string key)
        {
            // Page resources are searched first, so a page key shadows an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            // Throwing makes a missing key fail during page construction, not later as a null
            // style.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
