/*
 * Builds the page's view tree in code. Converters and merged style dictionaries become page
 * resources first. The empty-state message and the details and list then swap visibility on the
 * bound HasItem flag.
 */
namespace Pelberia.Mobile.Views.Profile.HoursWorkedApprobation {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Syncfusion.ListView.XForms;
    using Syncfusion.SfPicker.XForms;
    using Pelberia.Mobile.Controls;
    using Xamarin.Forms;
    using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

    public partial class HoursWorkedApprobationPage : ContentPage {

        private void InitializeComponent() {
            var solvaFenRulesBackgroundColorConverter = new SOLVAFENRulesBackgroundColorConverter();
            var solvaFenRulesLabelConverter = new SOLVAFENRulesLabelConverter();
            var solvaFenRulesVisibleConverter = new SOLVAFENRulesVisibleConverter();
            var stringNoActivityIfEmptyConverter = new StringNoActivityIfEmptyConverter();
            var stringNoRoleIfEmptyConverter = new StringNoRoleIfEmptyConverter();
            var timeTransportDisplayConverter = new TimeTransportDisplayConverter();
            var negateBooleanConverter = new NegateBooleanConverter();
            var approbationTimeDisplayConverter = new ApprobationTimeDisplayConverter();

            var pageResources = new ResourceDictionary();
            Resources = pageResources;

            var assembly = typeof(HoursWorkedApprobationPage).GetTypeInfo().Assembly;
            var stylesDictionary = new ResourceDictionary();
            stylesDictionary.SetAndLoadSource(new Uri("../../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Styles.xaml", assembly, null);
            pageResources.MergedDictionaries.Add(stylesDictionary);
            var buttonsDictionary = new ResourceDictionary();
            buttonsDictionary.SetAndLoadSource(new Uri("../../../Styles/Buttons.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Styles/Buttons.xaml", assembly, null);
            pageResources.MergedDictionaries.Add(buttonsDictionary);

            pageResources.Add("SOLVAFENRulesBackgroundColorConverter", solvaFenRulesBackgroundColorConverter);
            pageResources.Add("SOLVAFENRulesLabelConverter", solvaFenRulesLabelConverter);
            pageResources.Add("SOLVAFENRulesVisibleConverter", solvaFenRulesVisibleConverter);
            pageResources.Add("StringNoActivityIfEmptyConverter", stringNoActivityIfEmptyConverter);
            pageResources.Add("StringNoRoleIfEmptyConverter", stringNoRoleIfEmptyConverter);
            pageResources.Add("TimeTransportDisplayConverter", timeTransportDisplayConverter);
            pageResources.Add("NegateBooleanConverter", negateBooleanConverter);
            pageResources.Add("ApprobationTimeDisplayConverter", approbationTimeDisplayConverter);

            SetValue(NavigationPage.HasNavigationBarProperty, true);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var padding = new OnPlatform<Thickness>();
            padding.Platforms.Add(new On { Platform = new List<string>(2) { "Android", "UWP" }, Value = "0" });
            padding.Platforms.Add(new On { Platform = new List<string>(1) { "iOS" }, Value = "0,30,0,0" });
            SetValue(Page.PaddingProperty, (Thickness)padding);
            Resources = pageResources;

            var rootLayout = new StackLayout();
            rootLayout.Style = (Style)FindStaticResource("BackgroundPageStyle");

            var pageTitle = new StandardPageTitle();
            pageTitle.Title = Translate("HoursWorkedApprobation");
            pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF14C");
            rootLayout.Children.Add(pageTitle);

            var pancakeView = new Xamarin.Forms.PancakeView.PancakeView();
            pancakeView.Style = (Style)FindStaticResource("PancakePageStyle");

            var contentLayout = new StackLayout();

            var emptyStateLayout = new StackLayout();
            emptyStateLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItem", converter: negateBooleanConverter));
            var emptyStateLabel = new Label();
            emptyStateLabel.Text = Translate("NoTimeToApproveYet");
            emptyStateLabel.SetValue(Label.FontSizeProperty, 20.0);
            emptyStateLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            emptyStateLabel.FontFamily = (string)FindStaticResource("Montserrat-Bold");
            emptyStateLayout.Children.Add(emptyStateLabel);
            contentLayout.Children.Add(emptyStateLayout);

            var detailsLayout = new StackLayout();
            detailsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItem"));

            var projectLabel = new Label();
            projectLabel.SetValue(Label.FontSizeProperty, 16.0);
            projectLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            projectLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            projectLabel.FontFamily = (string)FindStaticResource("Montserrat-Bold");
            var projectText = new FormattedString();
            var projectCodeSpan = new Span();
            projectCodeSpan.SetBinding(Span.TextProperty, new Binding("ProjectCode"));
            projectText.Spans.Add(projectCodeSpan);
            projectText.Spans.Add(new Span { Text = "-" });
            var projectNameSpan = new Span();
            projectNameSpan.SetBinding(Span.TextProperty, new Binding("ProjectName"));
            projectText.Spans.Add(projectNameSpan);
            projectLabel.SetValue(Label.FormattedTextProperty, projectText);
            detailsLayout.Children.Add(projectLabel);

            var workOrderLabel = new Label();
            workOrderLabel.SetValue(Label.FontSizeProperty, 15.0);
            workOrderLabel.SetBinding(Label.TextProperty, new Binding("WorkOrder"));
            workOrderLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            workOrderLabel.FontFamily = (string)FindStaticResource("Montserrat-SemiBold");
            detailsLayout.Children.Add(workOrderLabel);

            var workerCountLabel = new Label();
            workerCountLabel.SetValue(Label.FontSizeProperty, 15.0);
            workerCountLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            workerCountLabel.FontFamily = (string)FindStaticResource("Montserrat-SemiBold");
            workerCountLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Italic);
            var workerCountText = new FormattedString();
            workerCountText.Spans.Add(new Span { Text = "(" });
            var solvafenCountSpan = new Span();
            solvafenCountSpan.SetBinding(Span.TextProperty, new Binding("SolvafenCount"));
            workerCountText.Spans.Add(solvafenCountSpan);
            workerCountText.Spans.Add(new Span { Text = " " });
            workerCountText.Spans.Add(new Span { Text = Translate("Worker") });
            workerCountText.Spans.Add(new Span { Text = ")" });
            workerCountLabel.SetValue(Label.FormattedTextProperty, workerCountText);
            detailsLayout.Children.Add(workerCountLabel);
            contentLayout.Children.Add(detailsLayout);

            var picker = new SfPicker();
            picker.StyleId = "reasonPicker";
            reasonPicker = picker;
            picker.HeaderText = Translate("SelectReasonAbsence");
            picker.SetBinding(SfPicker.ItemsSourceProperty, new Binding("Reasons"));
            picker.SetValue(SfPicker.DisplayMemberPathProperty, "Description");
            picker.SetValue(SfPicker.IsOpenProperty, false);
            picker.SetValue(SfPicker.PickerModeProperty, PickerMode.Dialog);
            picker.SetValue(SfPicker.ShowFooterProperty, true);
            picker.OkButtonClicked += ReasonPicker_OnOkButtonClicked;
            picker.SetDynamicResource(SfPicker.HeaderBackgroundColorProperty, "PelberiaColor");
            picker.SetValue(SfPicker.HeaderTextColorProperty, Color.White);
            picker.SetDynamicResource(SfPicker.BackgroundColorProperty, "BackgroundPopupColor");
            picker.SetDynamicResource(SfPicker.SelectedItemTextColorProperty, "PelberiaColor");
            picker.SetDynamicResource(SfPicker.CancelButtonTextColorProperty, "PelberiaColor");
            picker.SetDynamicResource(SfPicker.OKButtonTextColorProperty, "PelberiaColor");
            picker.SetDynamicResource(SfPicker.CancelButtonBackgroundColorProperty, "BackgroundPopupColor");
            picker.SetDynamicResource(SfPicker.OKButtonBackgroundColorProperty, "BackgroundPopupColor");
            picker.SetDynamicResource(SfPicker.UnSelectedItemTextColorProperty, "LabelItemColor");
            contentLayout.Children.Add(picker);

            var approbationList = new SfListView();
            approbationList.SetBinding(SfListView.ItemsSourceProperty, new Binding("HoursWorkedApprobations"));
            approbationList.SetValue(SfListView.AutoFitModeProperty, AutoFitMode.DynamicHeight);
            approbationList.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItem"));
            approbationList.SetValue(SfListView.ItemSizeProperty, 10.0);
            approbationList.SetValue(SfListView.ItemSpacingProperty, new Thickness(2.0));
            approbationList.SetValue(View.MarginProperty, new Thickness(5.0));
            approbationList.SetValue(SfListView.SelectionModeProperty, SelectionMode.Multiple);
            approbationList.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            approbationList.SetValue(SfListView.IsStickyHeaderProperty, true);

            var itemTemplateLoader = new ItemTemplateLoader();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, approbationList, contentLayout, pancakeView, rootLayout, this };
            itemTemplateLoader.root = this;
            approbationList.SetValue(SfListView.ItemTemplateProperty, itemTemplate);
            contentLayout.Children.Add(approbationList);

            pancakeView.SetValue(ContentView.ContentProperty, contentLayout);
            rootLayout.Children.Add(pancakeView);
            SetValue(ContentPage.ContentProperty, rootLayout);
        }

        private static string Translate(string key) {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Page resources are searched before application resources, and a missing key throws
        /// instead of returning null.
        /// </summary>
        private object FindStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
