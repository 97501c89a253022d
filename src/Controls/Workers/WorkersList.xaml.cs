/*
 * Builds the worker list screen in code rather than from XAML markup. InitializeComponent loads
 * shared styles and converters into the view's Resources, then assembles a search field, a
 * multi-select list bound to "Workers", a call popup and an absence popup. Typing in the search
 * entry goes to TxtSearchEditor_OnTextChanged, and the clear icon goes to ClearSearch_OnTapped.
 * Commands and the checked-in sector are exposed as bindable properties for the parent page to
 * supply.
 */
using Syncfusion.XForms.PopupLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TextInputLayout;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Pelberia.Mobile.Controls.Workers
{
	public partial class WorkersList : ContentView
	{
		#region Binding properties
		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create("Command", typeof(Command<dynamic>), typeof(WorkersList));
		public Command<dynamic> Command
		{
			get => (Command<dynamic>)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public static readonly BindableProperty LightWorkCommandProperty =
			BindableProperty.Create("LightWorkCommand", typeof(Command<dynamic>), typeof(WorkersList));
		public Command<dynamic> LightWorkCommand
		{
			get => (Command<dynamic>)GetValue(LightWorkCommandProperty);
			set => SetValue(LightWorkCommandProperty, value);
		}

		/// <summary>
		/// Defaults to null, which stands for no checked-in sector.
		/// </summary>
		public static readonly BindableProperty CheckedInSectorIdProperty =
			BindableProperty.Create(nameof(CheckedInSectorId), typeof(int?), typeof(WorkersList), null);
		public int? CheckedInSectorId
		{
			get => (int?)GetValue(CheckedInSectorIdProperty);
			set => SetValue(CheckedInSectorIdProperty, value);
		}

		public static readonly BindableProperty SectorCheckInCommandProperty =
			BindableProperty.Create(nameof(SectorCheckInCommand), typeof(Command<int>), typeof(WorkersList));
		public Command<int> SectorCheckInCommand
		{
			get => (Command<int>)GetValue(SectorCheckInCommandProperty);
			set => SetValue(SectorCheckInCommandProperty, value);
		}
		
		public static readonly BindableProperty SectorCheckOutCommandProperty =
			BindableProperty.Create(nameof(SectorCheckOutCommand), typeof(Command), typeof(WorkersList));
		public Command SectorCheckOutCommand
		{
			get => (Command)GetValue(SectorCheckOutCommandProperty);
			set => SetValue(SectorCheckOutCommandProperty, value);
		}

		#endregion

		private WorkersList workersContentView;
		private Entry searchEntry;
		private SfListView listView;
		private SfPopupLayout callPopup;
		private SfPopupLayout absencePopup;
		
		/// <summary>
		/// The two font lookups run before Resources is replaced, so they resolve from the view's
		/// earlier dictionary or the application. Later lookups such as "MaterialIcon" see the new
		/// dictionary first.
		/// </summary>
		private void InitializeComponent()
		{
			workersContentView = this;

			var styles = new ResourceDictionary();
			styles.SetAndLoadSource(new Uri("../../../Views/Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute),
				"Views/Styles.xaml", typeof(WorkersList).GetTypeInfo().Assembly, null);

			var resources = new ResourceDictionary();
			resources.MergedDictionaries.Add(styles);
			resources.Add("SectorDisplayConverter", new SectorDisplayConverter());
			resources.Add("DisplayCellConverter", new DisplayCellConverter());
			resources.Add("StringVisibleNotEmptyConverter", new StringVisibleNotEmptyConverter());
			resources.Add("StringNoRoleIfEmptyConverter", new StringNoRoleIfEmptyConverter());
			resources.Add("HasLightWorkConverter", new HasLightWorkConverter());
			resources.Add("HasAbsenceConverter", new HasAbsenceConverter());
			// Les polices du thème, que le gabarit du popup d'absence lit dans ce dictionnaire.
			resources.Add("Montserrat-SemiBold", FindStaticResource("Montserrat-SemiBold"));
			resources.Add("Montserrat-Regular", FindStaticResource("Montserrat-Regular"));
			Resources = resources;

			var searchIcon = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				FontSize = 25,
				Style = (Style)FindStaticResource("MaterialIcon"),
				Text = "\uF349"
			};
			searchIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");

			var clearIcon = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				FontSize = 25,
				Style = (Style)FindStaticResource("MaterialIcon"),
				Text = "\uF159"
			};
			clearIcon.SetBinding(VisualElement.IsVisibleProperty, "SearchPanelVisible");
			clearIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
			var clearTap = new TapGestureRecognizer();
			clearTap.Tapped += ClearSearch_OnTapped;
			clearIcon.GestureRecognizers.Add(clearTap);

			searchEntry = new Entry
			{
				FontSize = 16,
				Placeholder = Translate("Search"),
				Margin = new Thickness(0, 0, 0, 5)
			};
			searchEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");
			searchEntry.SetDynamicResource(Entry.TextColorProperty, "LabelItemColor");
			searchEntry.TextChanged += TxtSearchEditor_OnTextChanged;

			var searchLayout = new SfTextInputLayout
			{
				Padding = new Thickness(10, 0),
				Style = (Style)FindStaticResource("InputLayoutStyle"),
				LeadingView = searchIcon,
				TrailingView = clearIcon,
				InputView = searchEntry
			};

			listView = new SfListView
			{
				AutoFitMode = AutoFitMode.DynamicHeight,
				ItemSize = 120,
				ItemSpacing = new Thickness(2),
				Margin = new Thickness(5),
				VerticalOptions = LayoutOptions.FillAndExpand,
				SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
				ItemTemplate = new DataTemplate(LoadWorkerTemplate)
			};
			listView.SetBinding(SfListView.ItemsSourceProperty, "Workers");

			var callPopupStyle = new PopupStyle();
			callPopupStyle.SetDynamicResource(PopupStyle.HeaderBackgroundColorProperty, "BackgroundPopupColor");
			callPopupStyle.SetDynamicResource(PopupStyle.HeaderTextColorProperty, "LabelItemColor");
			callPopupStyle.BorderColor = Color.Transparent;

			var callPopupView = new PopupView
			{
				HeaderTitle = Translate("Search"),
				AutoSizeMode = AutoSizeMode.Height,
				ShowFooter = false,
				ShowHeader = false,
				BackgroundColor = Color.Transparent,
				PopupStyle = callPopupStyle,
				ContentTemplate = new DataTemplate(LoadCallPopupTemplate)
			};

			callPopup = new SfPopupLayout
			{
				BackgroundColor = Color.Transparent,
				PopupView = callPopupView
			};

			absencePopup = new SfPopupLayout();
			absencePopup.Opening += AbsencePopup_OnOpening;

			var absencePopupStyle = new PopupStyle();
			absencePopupStyle.SetDynamicResource(PopupStyle.HeaderBackgroundColorProperty, "BackgroundPopupColor");
			absencePopupStyle.SetDynamicResource(PopupStyle.HeaderTextColorProperty, "LabelItemColor");

			var absencePopupView = new PopupView
			{
				HeaderTitle = Translate("Absence"),
				AutoSizeMode = AutoSizeMode.Height,
				ShowFooter = false,
				PopupStyle = absencePopupStyle,
				ContentTemplate = LoadAbsencePopupTemplate()
			};
			absencePopup.PopupView = absencePopupView;

			var content = new StackLayout();
			content.Children.Add(searchLayout);
			content.Children.Add(listView);
			content.Children.Add(callPopup);
			content.Children.Add(absencePopup);
			Content = content;
		}

		private static string Translate(string key)
		{
			// Calls the markup extension directly with no service provider so translations can be
			// fetched from code.
			return (string)new TranslateExtension { Text = key }.ProvideValue(null);
		}

		/// <summary>
		/// Searches the view's own Resources, then the application's, and returns null if neither
		/// has the key.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

	}
}
