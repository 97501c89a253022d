/*
 * Shows a PDF in the page's viewer control, loading it at once when no password is needed.
 * Otherwise it opens a password popup the first time the page appears. The entered password loads
 * the document, and a password error shows an alert and reopens the popup. After the third failed
 * password the popup closes and the count resets.
 */
using FFImageLoading;
using System;
using System.IO;
using Syncfusion.XForms.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.PayStub
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : ContentPage
    {
        #region Variables

        private readonly PdfViewerViewModel viewModel = new PdfViewerViewModel();
        private readonly bool hasPassword;
        private readonly Stream pdfStream;
        /// <summary>
        /// Failed password count; reopening is allowed while it is 0 or 1, so three tries in all.
        /// </summary>
        private int attempts;
        /// <summary>
        /// Ensures the popup opens only on the first appearance, not each time the page reappears.
        /// </summary>
        private bool openPopup;
        /// <summary>
        /// While true, the popup's closing is cancelled so it stays open after a failed password.
        /// </summary>
        private bool tryReopen;

        #endregion

        #region Constructor

        public PdfViewerPage(Stream pdfStream, bool hasPassword)
        {
            InitializeComponent();
            this.hasPassword = hasPassword;
            BindingContext = viewModel;
            this.pdfStream = pdfStream;
            pdfViewerControl.PasswordErrorOccurred += PdfViewerControl_PasswordErrorOccurred;
            pdfViewerControl.IsPasswordViewEnabled = false;
            // Password-protected documents wait until SetPassword_OnClicked supplies the password.
            if (!hasPassword) { pdfViewerControl.LoadDocument(pdfStream); }
        }

        #endregion

        #region Override Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();            
            if (hasPassword && !openPopup) 
            { 
                openPopup = true;
                passwordPopupLayout.IsOpen = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The viewer's document is unloaded whenever the page leaves the screen.
            pdfViewerControl.Unload();
        }

        #endregion
        
        #region Event Implementations

        private void PasswordPopupLayout_OnClosing(object sender, CancelEventArgs e)
        {
            if (tryReopen) { e.Cancel = true; }
        }

        private async void PdfViewerControl_PasswordErrorOccurred(object sender, Syncfusion.SfPdfViewer.XForms.PasswordErrorOccurredEventArgs e)
        {
            tryReopen = false;
            await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.InvalidPassword, Properties.Resources.Ok);
            // attempts 0 → 1 and 1 → 2 reopen the popup; at 2 it closes instead.
            if (attempts < 2)
            {
                attempts++;
                passwordPopupLayout.IsOpen = true;
                tryReopen = true;
            }
            else
            {
                passwordPopupLayout.IsOpen = false;
                attempts = 0;
            }
        }

        private void SetPassword_OnClicked(object sender, EventArgs e)
        {
            // Each attempt loads from a new MemoryStream at position 0 rather than from pdfStream
            // itself.
            var payStubBytes = pdfStream.ToByteArray();
            var memoryStream = new MemoryStream(payStubBytes)
            {
                Position = 0
            };

            pdfViewerControl.LoadDocument(memoryStream, viewModel.Password);
            passwordPopupLayout.IsOpen = false;
            // The password is cleared so the next popup opens empty.
            viewModel.Password = string.Empty;
        }

        #endregion
    }
}
