/*
 * Shows a pay stub for a chosen date and lets the user open it as a PDF or have it emailed.
 * Tapping a stub decodes the tap parameter from base64, loads it into the PDF viewer and slides
 * the viewer in, while the back gesture hides the viewer and slides the list in. The email tap
 * sends the stub id through the API client on a background task and shows the outcome on the main
 * thread; if no personal email is on file, it offers to open the personal data page instead. The
 * handlers share the isTapped flag and the calendar page's busy indicator.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Pelberia.Mobile.Controls.Profile.Paystub
{
	using System.Globalization;
	using System.Reflection;
	using System.Resources;
	using Pelberia.Mobile.Helpers;
	using Pelberia.Mobile.Views.Profile;
	using Pelberia.Mobile.Views.Profile.Calendar;

	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PaystubView : ContentView
	{
		/// <summary>
		/// Holds the date key and calendar page; also the binding context, so ShowPdf switches
		/// between list and viewer.
		/// </summary>
		private readonly PayStubViewModel viewModel;
		/// <summary>
		/// Counts invalid-password errors for the current document; reset each time a document
		/// loads.
		/// </summary>
		private int attempts;
		/// <summary>
		/// Set while a tap is handled so that the other tap handlers return early.
		/// </summary>
		private bool isTapped;

		public PaystubView (DateTime selectedDate, CalendarPage calendarPage)
		{
			InitializeComponent ();
			viewModel = new PayStubViewModel (selectedDate.ConvertToDateKey ()) { CalendarPage = calendarPage };
			BindingContext = viewModel;
			pdfViewerControl.PasswordErrorOccurred += PdfViewerControl_PasswordErrorOccurred;

			// Hack for fix translation issue in pdf viewer
			if (App.GlobalOptions.UserLanguage == "fr-CA" || App.GlobalOptions.UserLanguage == "es-ES") {
				// For French and Spanish users, the viewer's strings come from this assembly's
				// resources, looked up by the UI culture set on the next line.
				var manager = new ResourceManager ("Pelberia.Mobile.Properties.SfPdfViewer.XForms",
				                                   GetType ().GetTypeInfo ().Assembly);

				CultureInfo.CurrentUICulture = new CultureInfo (App.GlobalOptions.UserLanguage);

				#pragma warning disable 618
				PdfViewerResourceManager.Manager = manager;
				#pragma warning restore 618
			}
		}

		void Pdf_Tapped (object sender, EventArgs e)
		{
			var args = e as TappedEventArgs;
			if (args == null) {
				return;
			}

			if (isTapped) {
				return;
			}

			isTapped = true;

			viewModel
				.CalendarPage
				.SetIsBusy (true);

			// The tap parameter carries the PDF bytes as base64 text.
			var stubFile = new MemoryStream (Convert.FromBase64String (args.Parameter.ToString ()));
			// Starts 600 units down so the TranslateTo below animates the viewer up into place.
			pdfStackLayout.TranslationY = 600;
			attempts = 0;
			pdfViewerControl.IsPasswordViewEnabled = true;
			pdfViewerControl.LoadDocument (stubFile);
			viewModel.ShowPdf = true;
			pdfStackLayout.TranslateTo (0, 0, 500, Easing.SinInOut);
			pdfViewerControl.HeightRequest = 1000;
			viewModel
				.CalendarPage
				.SetIsBusy (false);
			isTapped = false;
		}

		void PdfViewerControl_PasswordErrorOccurred (object sender, PasswordErrorOccurredEventArgs e)
		{
			// Only the invalid-password error is counted; other password errors leave the count as
			// it is.
			if (e.Description == "Can't open an encrypted document. The password is invalid.") {
				// Failures raise the count from 0 to 3; the fourth turns off the password prompt
				// and resets the count.
				if (attempts < 3) {
					attempts++;
				}
				else {
					pdfViewerControl.IsPasswordViewEnabled = false;
					attempts = 0;
				}
			}
		}

		Task<bool> SendEmail (int id)
		{
			ResultData<bool> response = App.DranoLixApiClient
				.SendPayStubEmail (id);

			// Counts as sent only when the call succeeded and its data is true.
			return Task.FromResult (response.Result == Result.Success && response.Data);
		}

		async void SendPdfByEmail_Tapped (object sender, EventArgs e)
		{
			var args = e as TappedEventArgs;
			if (args == null) {
				return;
			}

			if (isTapped) {
				return;
			}

			isTapped = true;

			if (string.IsNullOrEmpty (App.CurrentUser.PersonelEmail)) {
				if (await Application.Current.MainPage.DisplayAlert (Properties.Resources.Warning,
				                                                     Properties.Resources.YouDontHavePersonnalEmail,
				                                                     Properties.Resources.Yes,
				                                                     Properties.Resources.No)) {
						await Navigation.PushModalAsync (new PersonalDataModificationPage (false));
				}
			}
			else {
				viewModel
					.CalendarPage
					.SetIsBusy (true);

				// The send runs off the UI thread, so the busy indicator and alerts are updated
				// through BeginInvokeOnMainThread.
				Task.Run (async () => {
					if (await SendEmail ((int)args.Parameter)) {
						Device.BeginInvokeOnMainThread (() => {
							viewModel
								.CalendarPage
								.SetIsBusy (false);

							Application.Current.MainPage.DisplayAlert (Properties.Resources.PayStubSent,
							                                            Properties.Resources.YourPayStubHasBeenSentSuccessfully,
							                                            Properties.Resources.Ok);
						});
					}
					else {
						Device.BeginInvokeOnMainThread (() => {
							viewModel
								.CalendarPage
								.SetIsBusy (false);

							Application.Current.MainPage.DisplayAlert (Properties.Resources.Error,
							                                            Properties.Resources.SorryUnableToSendYourPayStub,
							                                            Properties.Resources.Ok);
						});
					}
					isTapped = false;
				});
			}

			// Runs without waiting for the background send; the flag is cleared again when the
			// send finishes.
			isTapped = false;
		}

		void TapGestureRecognizer_OnTapped (object sender, EventArgs e)
		{
			if (isTapped) {
				return;
			}

			isTapped = true;

			// Places the list 600 units down so it slides up as the viewer is hidden.
			pdfListStackLayout.TranslationY = 600;
			viewModel.ShowPdf = false;
			pdfListStackLayout.TranslateTo (0, 0, 500, Easing.SinInOut);

			isTapped = false;
		}
	}
}
