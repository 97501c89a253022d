/*
 * Builds the page's view tree in code: a hidden cart popup, a header with back and cart taps and
 * bound labels, and a multi-select product list bound to ItemProducts.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
using System;
using System.Collections.Generic;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ContentView = Xamarin.Forms.ContentView;

namespace Pelberia.Mobile.Views.Profile.Points
{
    public partial class ProductItemsPage : ContentPage
    {
        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("../../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Styles.xaml", typeof(ProductItemsPage).Assembly, null);
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(styles);

            global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0);

            var rootLayout = new StackLayout
            {
                Style = GetStaticResource<Style>("BackgroundPageStyle")
            };

            // Cart popup
            cartPopup = new SfPopupLayout
            {
                IsVisible = false
            };
            cartPopup.SetValue(Layout.PaddingProperty, Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 2, 0) : new Thickness(0));
            var popupView = new PopupView
            {
                ShowHeader = false,
                ShowFooter = false
            };
            var cartTemplate = new CartPopupContentTemplate();
            cartTemplate.root = this;
            var cartDataTemplate = new DataTemplate(cartTemplate.LoadDataTemplate);
            cartTemplate.parentValues = new object[] { cartDataTemplate, popupView, cartPopup, rootLayout, this };
            popupView.ContentTemplate = cartDataTemplate;
            cartPopup.PopupView = popupView;
            rootLayout.Children.Add(cartPopup);

            // Header
            var headerGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, 50"),
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto")
            };

            var backLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 40,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(8),
                Padding = new Thickness(8),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                Style = GetStaticResource<Style>("MaterialIcon"),
                Text = "\uF141"
            };
            Grid.SetColumn(backLabel, 0);
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += Back_OnTapped;
            backLabel.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backLabel);

            var pointsGrid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(pointsGrid, 1);

            var remainingPointsTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = (string)new TranslateExtension { Text = "RemainingPoints" }.ProvideValue(null),
                FontFamily = GetStaticResource<string>("Montserrat-Medium"),
                FontSize = 14,
                TextColor = Color.White
            };
            Grid.SetRow(remainingPointsTitle, 0);
            pointsGrid.Children.Add(remainingPointsTitle);

            var remainingPointsValue = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = GetStaticResource<string>("Montserrat-Bold"),
                FontSize = 14,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(remainingPointsValue, 1);
            remainingPointsValue.SetBinding(Label.TextProperty, "RemainingPointsCalculated");
            pointsGrid.Children.Add(remainingPointsValue);

            headerGrid.Children.Add(pointsGrid);

            var cartIcon = new Label
            {
                TextColor = Color.White,
                FontSize = 40,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                Style = GetStaticResource<Style>("FontPelberia"),
                Text = "\uE90D"
            };
            Grid.SetColumn(cartIcon, 2);
            Grid.SetRow(cartIcon, 0);
            var cartIconTap = new TapGestureRecognizer();
            cartIconTap.Tapped += OpenCart_OnTapped;
            cartIcon.GestureRecognizers.Add(cartIconTap);
            headerGrid.Children.Add(cartIcon);

            var cartCount = new Label
            {
                TextColor = Color.White,
                FontSize = 24,
                Margin = new Thickness(0, 5, 6, 0),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(cartCount, 2);
            Grid.SetRow(cartCount, 0);
            cartCount.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
            cartCount.SetBinding(Label.TextProperty, "ItemCartCount");
            var cartCountTap = new TapGestureRecognizer();
            cartCountTap.Tapped += OpenCart_OnTapped;
            cartCount.GestureRecognizers.Add(cartCountTap);
            headerGrid.Children.Add(cartCount);

            rootLayout.Children.Add(headerGrid);

            // Product list
            var pancake = new global::Xamarin.Forms.PancakeView.PancakeView
            {
                Style = GetStaticResource<Style>("PancakePageStyle")
            };
            var listLayout = new StackLayout();

            ActivityIndicator = new ActivityIndicator
            {
                Color = Color.Black,
                Scale = 0.3
            };
            ActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsRunning");
            ActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsRunning");
            listLayout.Children.Add(ActivityIndicator);

            elementListView = new Syncfusion.ListView.XForms.SfListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSpacing = new Thickness(5, 0, 5, 5),
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                ItemSize = 60
            };
            elementListView.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "ItemProducts");
            var itemTemplate = new ProductItemTemplate();
            itemTemplate.root = this;
            var itemDataTemplate = new DataTemplate(itemTemplate.LoadDataTemplate);
            itemTemplate.parentValues = new object[] { itemDataTemplate, elementListView, listLayout, pancake, rootLayout, this };
            elementListView.ItemTemplate = itemDataTemplate;
            listLayout.Children.Add(elementListView);

            pancake.Content = listLayout;
            rootLayout.Children.Add(pancake);

            Content = rootLayout;
        }

        private T GetStaticResource<T>(string key)
        {
            // Page resources win over application ones; a missing key throws rather than returning
            // default.
            if (Resources.TryGetValue(key, out var value))
                return (T)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
