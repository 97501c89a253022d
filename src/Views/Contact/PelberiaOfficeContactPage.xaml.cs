/*
 * Builds the contact page in code: a titled panel with a search entry and clear icon, a group
 * combo bound to Groups, and a multi-select list bound to OfficeContacts, with their events wired
 * to this class's handlers.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using Pelberia.Mobile.Controls;
using System;
using System.Diagnostics;
using System.Reflection;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Contact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfficeContactPage : ContentPage
    {
        private Entry searchEntry;
        private SfComboBox comboGroup;
        private SfListView listView;

        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Styles.xaml", typeof(OfficeContactPage).GetTypeInfo().Assembly, null);
            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(styles);
            resources.Add("StringVisibleNotEmptyConverter", new StringVisibleNotEmptyConverter());
            Resources = resources;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0);

            var rootLayout = new StackLayout();
            rootLayout.SetDynamicResource(VisualElement.StyleProperty, "BackgroundPageStyle");

            var pageTitle = new StandardPageTitle
            {
                Title = Translate("Contact")
            };
            pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF3F2");
            rootLayout.Children.Add(pageTitle);

            var pancake = new Xamarin.Forms.PancakeView.PancakeView();
            pancake.SetDynamicResource(VisualElement.StyleProperty, "PancakePageStyle");

            var contentLayout = new StackLayout();

            var searchLayout = new SfTextInputLayout();
            searchLayout.SetValue(Layout.PaddingProperty, new Thickness(10, 0));
            searchLayout.SetDynamicResource(VisualElement.StyleProperty, "InputLayoutStyle");

            var searchIcon = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 25,
                Text = "\uF349"
            };
            searchIcon.SetDynamicResource(VisualElement.StyleProperty, "MaterialIcon");
            searchIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            searchLayout.LeadingView = searchIcon;

            var clearIcon = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 25,
                Text = "\uF159"
            };
            clearIcon.SetBinding(VisualElement.IsVisibleProperty, "SearchPanelVisible");
            clearIcon.SetDynamicResource(VisualElement.StyleProperty, "MaterialIcon");
            clearIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var clearTap = new TapGestureRecognizer();
            clearTap.Tapped += ClearSearch_OnTapped;
            clearIcon.GestureRecognizers.Add(clearTap);
            searchLayout.TrailingView = clearIcon;

            searchEntry = new Entry
            {
                FontSize = 16,
                Placeholder = Translate("Search"),
                Margin = new Thickness(0, 0, 0, 5)
            };
            searchEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");
            searchEntry.SetDynamicResource(Entry.TextColorProperty, "LabelItemColor");
            searchEntry.TextChanged += TxtSearchEditor_OnTextChanged;
            searchLayout.InputView = searchEntry;
            contentLayout.Children.Add(searchLayout);

            var groupLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0)
            };

            comboGroup = new SfComboBox
            {
                HeightRequest = 40,
                DropDownTextSize = 12,
                TextSize = 12,
                DisplayMemberPath = "Name",
                Watermark = Translate("ContactGroups")
            };
            comboGroup.SetDynamicResource(SfComboBox.TextColorProperty, "PelberiaColor");
            comboGroup.SetDynamicResource(SfComboBox.DropDownTextColorProperty, "PelberiaColor");
            comboGroup.SetDynamicResource(SfComboBox.ClearButtonColorProperty, "PelberiaColor");
            comboGroup.SetDynamicResource(SfComboBox.BorderColorProperty, "PelberiaColor");
            comboGroup.SetDynamicResource(SfComboBox.DropDownBorderColorProperty, "PelberiaColor");
            comboGroup.SetDynamicResource(SfComboBox.WatermarkColorProperty, "PelberiaColor");
            comboGroup.SetBinding(SfComboBox.DataSourceProperty, "Groups");
            comboGroup.SelectionChanged += Group_OnSelectionChanged;

            var dropDownIcon = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "\uF140"
            };
            dropDownIcon.SetDynamicResource(VisualElement.StyleProperty, "MaterialIcon");
            dropDownIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            comboGroup.DropDownButtonSettings = new DropDownButtonSettings
            {
                View = dropDownIcon
            };

            groupLayout.Children.Add(comboGroup);
            contentLayout.Children.Add(groupLayout);

            listView = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSize = 120,
                ItemSpacing = new Thickness(5),
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemTemplate = CreateContactTemplate()
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "OfficeContacts");
            listView.SetBinding(SfListView.FocusBorderColorProperty, new Binding("BackgroundColor", source: listView));
            listView.SetBinding(SfListView.SelectionBackgroundColorProperty, new Binding("BackgroundColor", source: listView));
            contentLayout.Children.Add(listView);

            pancake.Content = contentLayout;
            rootLayout.Children.Add(pancake);
            Content = rootLayout;
        }

        private static string Translate(string text)
        {
            // Calls the translation markup extension directly, with a null service provider,
            // instead of through XAML.
            return (string)new TranslateExtension { Text = text }.ProvideValue(null);
        }
    }
}
