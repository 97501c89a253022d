/*
 * A content view shown for a new app version, with an update button and an optional continue link.
 * The update handler picks a store URI (Android) or an install-manifest URI (iOS), checks that it
 * can be opened, asks for confirmation on iOS only, launches it, and then closes the app on iOS.
 * The continue tap sends the user to the login, registration or main pages, based on stored
 * credentials and the account-link check. After a login attempt it starts push and background
 * services.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.Views;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Pelberia.Mobile.Properties;

namespace Pelberia.Mobile.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewVersionView : ContentView
	{
		/// <summary>
		/// One-way bindable flag with a default of false; the view's markup is expected to bind to
		/// it.
		/// </summary>
		public static readonly BindableProperty ShowContinueLinkProperty = BindableProperty.Create(propertyName: "ShowContinueLink", returnType: typeof(bool), declaringType: typeof(NewVersionView), defaultValue: default(bool), defaultBindingMode: BindingMode.OneWay);
		public static readonly BindableProperty VersionProperty = BindableProperty.Create(propertyName: "Version", returnType: typeof(VersionModel), declaringType: typeof(NewVersionView), defaultValue: default(VersionModel), defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Set while the update handler runs, so taps during its awaited alerts and launcher calls
		/// are ignored until it resets at the end.
		/// </summary>
		private bool isTapped = false;

		public NewVersionView()
		{
			InitializeComponent();
		}

		public bool ShowContinueLink
		{
			get { return (bool)GetValue(ShowContinueLinkProperty); }
			set { SetValue(ShowContinueLinkProperty, value); }
		}

		public VersionModel Version
		{
			get { return (VersionModel)GetValue(VersionProperty); }
			set { SetValue(VersionProperty, value); }
		}

		private async void BtnUpdate_OnClicked(object sender, EventArgs e)
		{
			// Other platforms return before the guard is set, so the button does nothing there.
			if (Device.RuntimePlatform != Device.Android && Device.RuntimePlatform != Device.iOS) return;
			if (isTapped) return;
			isTapped = true;

			String uri = "";

			if (Device.RuntimePlatform == Device.Android)
			{
				uri = @"market://details?id=pelberia.mobile";
			}
			else if (Device.RuntimePlatform == Device.iOS)
			{
				// Version must be set on iOS; Beta status selects the beta manifest, and any other
				// status selects the regular one.
				if (Version.Status == VersionStatusEnum.Beta)
					uri = @"itms-services://?action=download-manifest&url=https://downloads.example/ipa/app-beta.plist";
				else
					uri = @"itms-services://?action=download-manifest&url=https://downloads.example/ipa/app.plist";
			}

			if (await Launcher.CanOpenAsync(new Uri(uri)))
			{
				bool openStore = true;

				// Only iOS asks for confirmation before launching, because the app is closed right
				// after; Android opens the store directly.
				if (Device.RuntimePlatform == Device.iOS)
				{
					openStore = await App.Current.MainPage.DisplayAlert(Properties.Resources.Warning, Properties.Resources.UpdateDoYouWantToContinue, Properties.Resources.Yes, Properties.Resources.No);
				}

				if (openStore)
				{
					await Launcher.OpenAsync(new Uri(uri));
					if (Device.RuntimePlatform == Device.iOS)
					{
						// If no implementation is registered, the null-conditional call is skipped
						// and the app stays open.
						DependencyService.Get<ICloseApplication>()?.CloseApplication();
					}
				}
			}
			else
			{
				await App.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.ImpossibleToSeeVersion, Properties.Resources.Ok);
			}

			isTapped = false;
		}

		private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
            string username = App.GlobalOptions.LastEmployeeCode;

            // An empty last employee code sends the user straight to login, without the link check
            // or any services starting.
            if (String.IsNullOrEmpty(username))
            {
                App.Current.MainPage = new LoginPage();
                return;
            }

            ResultData<bool> isLinkedResult = App.DranoLixApiClient.IsAccountLinked(username);

            // The link check runs either way, but its result is only acted on when online;
            // offline, the flow goes on to the stored-credential login.
            if (CrossConnectivity.Current.IsConnected)
            {
                if (isLinkedResult == null || isLinkedResult.Result != Result.Success || !isLinkedResult.Data)
                {
                    App.Current.MainPage = new RegisterPage();
                    return;
                }
            }

            User user = new User
            {
                Username = App.GlobalOptions.LastUsername,
                Password = App.GlobalOptions.LastPassword
            };

            if (App.DranoLixApiClient.Login(user).Result == Result.Success)
            {
                // A T4Read with no value routes to T4Page; any value routes to FramePage(false).
                if (!App.CurrentUser.T4Read.HasValue) App.Current.MainPage = new NavigationPage(new T4Page());
                else App.Current.MainPage = new NavigationPage(new FramePage(false));
            }
            else
            {
                App.Current.MainPage = new LoginPage();
            }

            // Reached after both a successful and a failed login, but not after the early returns
            // to the login or register pages.
            OneSignalHelper.Init();
            Matcha.BackgroundService.BackgroundAggregatorService.StartBackgroundService();
            return;
        }
	}
}
