/*
 * Code-behind for a password-reset page that binds a view model, enables sending by username
 * length, and shows the reset result before returning to login.
 */
using System;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using View = Xamarin.Forms.View;

namespace Pelberia.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotPasswordPage : ContentPage
	{
		readonly ForgotPasswordViewModel viewModel = new ForgotPasswordViewModel();

		/// <summary>
		/// Shared by both click handlers, so a tap on either is ignored until the running handler's
		/// awaits finish.
		/// </summary>
		private bool isTapped;
		public ForgotPasswordPage()
		{
			InitializeComponent();
			BindingContext = viewModel;
		}

		async void BtnNewPassword_OnClicked(object sender, EventArgs e)
		{
			if (isTapped)
				return;
			isTapped = true;
			viewModel.SendNewPassword();
			await DisplayAlert(viewModel.Title, viewModel.Message, Properties.Resources.Ok);
			await Navigation.PushModalAsync(new LoginPage());
			isTapped = false;
		}

		async void Button_OnClicked(object sender, EventArgs e)
		{
			if (isTapped)
				return;
			isTapped = true;
			await Navigation.PushModalAsync(new LoginPage());
			isTapped = false;
		}

		private void InputView_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Five or more characters enable the button: "abcd" keeps it disabled, "abcde" enables
			// it.
			viewModel.EnabledButton = viewModel.Username.Length >= 5;
		}
	}
}
