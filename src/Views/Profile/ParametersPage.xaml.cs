using System;
using System.CodeDom.Compiler;
using System.Reflection;
using Pelberia.Mobile.Controls;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Profile
{
	public partial class ParametersPage : ContentPage
	{
		private SfPopupLayout popupNewsFeedBirthdayConsent;
		private StackLayout newsFeedBirthdayConsent;
		private SfSwitch switchNewsFeedBirthdayConsent;
		private StackLayout LayoutDataWithPreview;

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent()
		{
			var styles = new ResourceDictionary();
			styles.SetAndLoadSource(new Uri("../Styles.xaml;assembly=Pelberia.Mobile", UriKind.RelativeOrAbsolute), "Views/Styles.xaml", typeof(ParametersPage).GetTypeInfo().Assembly, null);
			var pageResources = new ResourceDictionary();
			pageResources.MergedDictionaries.Add(styles);
			this.Resources = pageResources;

			object StaticResource(string key) =>
				Resources.TryGetValue(key, out var value) || Application.Current.Resources.TryGetValue(key, out value) ? value : null;

			string Translate(string key) =>
				(string)new TranslateExtension { Text = key }.ProvideValue(null);

			void BindDynamic(BindableObject target, BindableProperty property, string key) =>
				((IDynamicResourceHandler)target).SetDynamicResource(property, key);

			this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			this.Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 2, 0) : new Thickness(0);

			var rootLayout = new StackLayout
			{
				Style = (Style)StaticResource("BackgroundPageStyle"),
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var pageTitle = new StandardPageTitle
			{
				Title = Translate("Settings")
			};
			pageTitle.SetValue(StandardPageTitle.TextIconProperty, "\uF493");

			var pagePanel = new PancakeView
			{
				Style = (Style)StaticResource("PancakePageStyle")
			};
			var contentLayout = new StackLayout();

			// Birthday consent popup
			popupNewsFeedBirthdayConsent = new SfPopupLayout();
			BindDynamic(popupNewsFeedBirthdayConsent, VisualElement.BackgroundColorProperty, "BackgroundPopupColor");
			popupNewsFeedBirthdayConsent.Closed += PopupNewsFeedBirthdayConsent_Closed;
			popupNewsFeedBirthdayConsent.IsVisible = false;

			var popupStyle = new PopupStyle();
			BindDynamic(popupStyle, PopupStyle.HeaderBackgroundColorProperty, "PelberiaColor");
			popupStyle.SetValue(PopupStyle.HeaderTextColorProperty, Color.White);
			popupStyle.HeaderFontSize = 15d;
			popupStyle.HeaderFontFamily = (string)StaticResource("Montserrat-SemiBold");
			BindDynamic(popupStyle, PopupStyle.AcceptButtonTextColorProperty, "PelberiaColor");
			BindDynamic(popupStyle, PopupStyle.DeclineButtonTextColorProperty, "PelberiaColor");
			BindDynamic(popupStyle, PopupStyle.AcceptButtonBackgroundColorProperty, "BackgroundPopupColor");
			BindDynamic(popupStyle, PopupStyle.DeclineButtonBackgroundColorProperty, "BackgroundPopupColor");
			BindDynamic(popupStyle, PopupStyle.FooterBackgroundColorProperty, "BackgroundPopupColor");
			popupStyle.SetValue(PopupStyle.BorderColorProperty, Color.White);
			popupStyle.BorderThickness = 5;

			var popupView = new PopupView
			{
				AutoSizeMode = AutoSizeMode.Height,
				HeaderTitle = Translate("NewsFeedBirthdayConsent"),
				AppearanceMode = AppearanceMode.TwoButton,
				AcceptButtonText = Translate("Yes"),
				DeclineButtonText = Translate("No")
			};
			BindDynamic(popupView, VisualElement.BackgroundColorProperty, "BackgroundPopupColor");
			popupView.SetBinding(PopupView.AcceptCommandProperty, new Binding("ConsentCommand"));
			popupView.SetBinding(PopupView.DeclineCommandProperty, new Binding("RefuseCommand"));
			popupView.PopupStyle = popupStyle;

			var templateLoader = new NewsFeedBirthdayConsentTemplateLoader { root = this };
			var consentTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
			templateLoader.parentValues = new object[] { consentTemplate, popupView, popupNewsFeedBirthdayConsent, contentLayout, pagePanel, rootLayout, this };
			popupView.ContentTemplate = consentTemplate;

			popupNewsFeedBirthdayConsent.PopupView = popupView;
			contentLayout.Children.Add(popupNewsFeedBirthdayConsent);

			// Language
			var languageTap = new TapGestureRecognizer();
			languageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("LanguageCommand"));
			var languageGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			BindDynamic(languageGrid, VisualElement.BackgroundColorProperty, "BackgroundItemColor");
			languageGrid.GestureRecognizers.Add(languageTap);
			languageGrid.Children.Add(new Label
			{
				Style = (Style)StaticResource("SettingsLabelStyle"),
				Text = Translate("Language")
			});
			var languageIcon = new Label
			{
				Style = (Style)StaticResource("SettingsIconStyle")
			};
			Grid.SetColumn(languageIcon, 1);
			languageGrid.Children.Add(languageIcon);
			var languageLayout = new StackLayout { Margin = new Thickness(2d) };
			languageLayout.Children.Add(languageGrid);
			contentLayout.Children.Add(languageLayout);

			// Birthday consent switch
			newsFeedBirthdayConsent = new StackLayout { Margin = new Thickness(2d) };
			newsFeedBirthdayConsent.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayNewsFeedBirthdayConsent"));
			var consentGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			BindDynamic(consentGrid, VisualElement.BackgroundColorProperty, "BackgroundItemColor");
			consentGrid.Children.Add(new Label
			{
				Style = (Style)StaticResource("SettingsLabelStyle"),
				Text = Translate("NewsFeedBirthdayConsent")
			});
			switchNewsFeedBirthdayConsent = new SfSwitch
			{
				VisualType = Syncfusion.XForms.Buttons.VisualType.Material,
				Padding = new Thickness(0, 0, 10, 0)
			};
			Grid.SetColumn(switchNewsFeedBirthdayConsent, 1);
			switchNewsFeedBirthdayConsent.SetBinding(SfSwitch.IsOnProperty, new Binding("IsNewsFeedBirthdayConsent"));
			switchNewsFeedBirthdayConsent.StateChanging += SfSwitch_OnNewsFeedBirthdayConsentStateChanging;
			consentGrid.Children.Add(switchNewsFeedBirthdayConsent);
			newsFeedBirthdayConsent.Children.Add(consentGrid);
			contentLayout.Children.Add(newsFeedBirthdayConsent);

			// Data with preview
			LayoutDataWithPreview = new StackLayout
			{
				IsVisible = false,
				Margin = new Thickness(2d)
			};
			var dataWithPreviewGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			BindDynamic(dataWithPreviewGrid, VisualElement.BackgroundColorProperty, "BackgroundItemColor");
			dataWithPreviewGrid.Children.Add(new Label
			{
				Style = (Style)StaticResource("SettingsLabelStyle"),
				Text = Translate("DataWithPreview")
			});
			var dataWithPreviewSwitch = new SfSwitch
			{
				VisualType = Syncfusion.XForms.Buttons.VisualType.Material,
				Padding = new Thickness(0, 0, 10, 0)
			};
			Grid.SetColumn(dataWithPreviewSwitch, 1);
			dataWithPreviewSwitch.SetBinding(SfSwitch.IsOnProperty, new Binding("IsDataWithPreview"));
			dataWithPreviewSwitch.StateChanging += SfSwitch_OnDataWithPreviewStateChanging;
			dataWithPreviewGrid.Children.Add(dataWithPreviewSwitch);
			LayoutDataWithPreview.Children.Add(dataWithPreviewGrid);
			contentLayout.Children.Add(LayoutDataWithPreview);

			// Square menu with logout
			var squareMenu = new FlexLayout
			{
				Margin = new Thickness(5d, 5d, 5d, 5d),
				JustifyContent = FlexJustify.SpaceEvenly,
				Wrap = FlexWrap.Wrap,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			var squareMenuLayout = new StackLayout
			{
				Style = (Style)StaticResource("SquareMenuStyle")
			};
			var squareMenuCell = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var logoutPanel = new PancakeView
			{
				Style = (Style)StaticResource("SquareMenuPancakeStyle")
			};
			var logoutTap = new TapGestureRecognizer();
			logoutTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("LogoutCommand"));
			var logoutGrid = new Grid();
			logoutGrid.GestureRecognizers.Add(logoutTap);
			var logoutLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			var logoutIcon = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontSize = 45d,
				Style = (Style)StaticResource("MaterialIcon")
			};
			BindDynamic(logoutIcon, Label.TextColorProperty, "PelberiaColor");
			logoutIcon.Text = "\uF425";
			logoutLayout.Children.Add(logoutIcon);
			logoutLayout.Children.Add(new Label
			{
				Style = (Style)StaticResource("SquareMenuIconLabelStyle"),
				Text = Translate("Logout")
			});
			logoutGrid.Children.Add(logoutLayout);
			logoutPanel.Content = logoutGrid;
			squareMenuCell.Children.Add(logoutPanel);
			squareMenuLayout.Children.Add(squareMenuCell);
			squareMenu.Children.Add(squareMenuLayout);
			contentLayout.Children.Add(squareMenu);

			// Account deletion request
			var accountDeletionGrid = new Grid
			{
				Margin = new Thickness(2d),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			var accountDeletionLabel = new Label
			{
				Style = (Style)StaticResource("PhoneNumberLabel"),
				HorizontalTextAlignment = TextAlignment.End,
				Text = Translate("AccountDeletionRequest"),
				Margin = new Thickness(0, 0, 12, 0)
			};
			Grid.SetColumn(accountDeletionLabel, 1);
			var accountDeletionTap = new TapGestureRecognizer();
			accountDeletionTap.Tapped += AccountDeletionRequestTapGestureRecognizer_OnTapped;
			accountDeletionLabel.GestureRecognizers.Add(accountDeletionTap);
			accountDeletionGrid.Children.Add(accountDeletionLabel);
			contentLayout.Children.Add(accountDeletionGrid);

			pagePanel.Content = contentLayout;
			rootLayout.Children.Add(pageTitle);
			rootLayout.Children.Add(pagePanel);

			Xamarin.Forms.Internals.INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("popupNewsFeedBirthdayConsent", popupNewsFeedBirthdayConsent);
			popupNewsFeedBirthdayConsent.StyleId = "popupNewsFeedBirthdayConsent";
			nameScope.RegisterName("newsFeedBirthdayConsent", newsFeedBirthdayConsent);
			newsFeedBirthdayConsent.StyleId = "newsFeedBirthdayConsent";
			nameScope.RegisterName("switchNewsFeedBirthdayConsent", switchNewsFeedBirthdayConsent);
			switchNewsFeedBirthdayConsent.StyleId = "switchNewsFeedBirthdayConsent";
			nameScope.RegisterName("LayoutDataWithPreview", LayoutDataWithPreview);
			LayoutDataWithPreview.StyleId = "LayoutDataWithPreview";

			this.Content = rootLayout;
		}
	}
}
