/*
 * Lets the signed-in user request changes to their contact data, choose a sweater size, save a
 * store email and open the emergency contacts page, all from one tabbed page whose binding context
 * is the view model. Contact edits are built into an HTML summary and sent through
 * App.DranoLixApiClient. In that summary, each field whose value differs from App.CurrentUser is
 * wrapped in bold red markup. Sweater size and store email go through their own client calls and
 * are then copied into App.CurrentUser. A single isTapped flag is shared by every tap handler, so
 * a tap that arrives while another action is running is ignored.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Mail;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.MaskedEdit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AppResources = Pelberia.Mobile.Properties.Resources;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalDataModificationPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor before the sweater label is set, because
        /// SetSweaterSizeLabelText reads its SweaterSizes list.
        /// </summary>
        private readonly PersonalDataModificationViewModel viewModel;

        /// <summary>
        /// Shared by all tap handlers. Each handler sets it on entry and clears it on each exit
        /// path, so a path that left it set would block every other button on the page.
        /// </summary>
        private bool isTapped;

        /// <summary>
        /// Passing true opens the page on the tab at index 1 instead of the first tab.
        /// </summary>
        public PersonalDataModificationPage(bool showStoreEmailTab = false)
        {
            InitializeComponent();
            viewModel = new PersonalDataModificationViewModel();
            // Must run after InitializeComponent, which creates lblSweaterSize, and after
            // viewModel is assigned.
            SetSweaterSizeLabelText(App.CurrentUser.SweaterSizeId);
            BindingContext = viewModel;

            if (showStoreEmailTab)
            {
                sfTabView.SelectedIndex = 1;
            }
        }

        private async void ButSendModification_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            // The text must match dd-MM-yyyy exactly: "05-03-2021" passes, while "2021-03-05"
            // shows InvalidDate and releases the guard. The parsed value only gates the send.
            if (!DateTime.TryParseExact(txtHiringDate.Text, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var hireDate))
            {
                await DisplayAlert(AppResources.Error, AppResources.InvalidDate, AppResources.Ok);
                isTapped = false;
                return;
            }

            var answer = await DisplayAlert(AppResources.Warning, AppResources.AreYouSureToSendPersonal, AppResources.Yes, AppResources.No);
            // The busy overlay is shown whether or not the user confirmed. When the answer is No,
            // the callback below skips the send, disables btnSend and hides the overlay.
            SetBusy(true);
            Device.BeginInvokeOnMainThread(() =>
            {
                if (answer)
                {
                    // {0} is replaced by either a field label or its value, so a changed field
                    // shows both in bold red.
                    const string htmlFontColorAndUnderline = "<b><span style=\"color: red\">{0}</span></b>";
                    var emailKey = "Courriel";
                    var email = WebUtility.HtmlEncode(viewModel.Email);
                    if (App.CurrentUser.PersonelEmail != viewModel.Email)
                    {
                        emailKey = string.Format(htmlFontColorAndUnderline, emailKey);
                        email = string.Format(htmlFontColorAndUnderline, email);
                    }

                    var addressKey = "Adresse";
                    var address = WebUtility.HtmlEncode(viewModel.Address);
                    if (App.CurrentUser.Address != viewModel.Address)
                    {
                        addressKey = string.Format(htmlFontColorAndUnderline, addressKey);
                        address = string.Format(htmlFontColorAndUnderline, address);
                    }

                    var cityKey = "Ville";
                    var city = WebUtility.HtmlEncode(viewModel.City);
                    if (App.CurrentUser.City != viewModel.City)
                    {
                        cityKey = string.Format(htmlFontColorAndUnderline, cityKey);
                        city = string.Format(htmlFontColorAndUnderline, city);
                    }

                    var postalCodeKey = "Code postal";
                    var postalCode = WebUtility.HtmlEncode(viewModel.PostalCode);
                    if (App.CurrentUser.PostalCode != viewModel.PostalCode)
                    {
                        postalCodeKey = string.Format(htmlFontColorAndUnderline, postalCodeKey);
                        postalCode = string.Format(htmlFontColorAndUnderline, postalCode);
                    }

                    var cellPhoneKey = "Cellulaire";
                    var cellPhone = WebUtility.HtmlEncode(viewModel.CellPhone);
                    if (App.CurrentUser.CellPhone != viewModel.CellPhone)
                    {
                        cellPhoneKey = string.Format(htmlFontColorAndUnderline, cellPhoneKey);
                        cellPhone = string.Format(htmlFontColorAndUnderline, cellPhone);
                    }

                    var hireDateKey = "Date d'embauche";
                    var hireDateValue = WebUtility.HtmlEncode(viewModel.HiringDateFormatted);
                    // The stored hire date is formatted as dd-MM-yyyy so it can be compared as a
                    // string with HiringDateFormatted. Both sides must use the same format to
                    // count as unchanged.
                    if (App.CurrentUser.HireDate.ToString("dd-MM-yyyy") != viewModel.HiringDateFormatted)
                    {
                        hireDateKey = string.Format(htmlFontColorAndUnderline, hireDateKey);
                        hireDateValue = string.Format(htmlFontColorAndUnderline, hireDateValue);
                    }

                    // The message holds the encoded name and username, then one line per field,
                    // each ending in <br> followed by CRLF.
                    var message = WebUtility.HtmlEncode(App.CurrentUser.FirstName) + " " + WebUtility.HtmlEncode(App.CurrentUser.LastName) + " (" + WebUtility.HtmlEncode(App.CurrentUser.Username) + ")<br><br>\r\n" +
                                  emailKey + ": " + email + "<br>\r\n" +
                                  addressKey + ": " + address + "<br>\r\n" +
                                  cityKey + ": " + city + "<br>\r\n" +
                                  postalCodeKey + ": " + postalCode + "<br>\r\n" +
                                  cellPhoneKey + ": " + cellPhone + "<br>\r\n" +
                                  hireDateKey + ": " + hireDateValue + "<br>";

                    var model = new PersonalDataModificationMessageModel();
                    model.Message = message;
                    model.Username = App.CurrentUser.Username;
                    // Success requires both Result.Success and a true Data value. Any other
                    // outcome falls through to the error alert.
                    var result = App.DranoLixApiClient.SendPersonalDataModificationMessage(model);
                    if (result.Result == Result.Success && result.Data)
                    {
                        DisplayAlert(AppResources.MessageSent, AppResources.YourPersonalDataHasBeenSentSuccessfully, AppResources.Ok);
                        SetBusy(false);
                        // After a successful send, the modal page is closed. The return skips the
                        // btnSend disabling below.
                        Navigation.PopModalAsync();
                        isTapped = false;
                        return;
                    }

                    DisplayAlert(AppResources.Error, AppResources.SorryUnableToSendYourPersonalData, AppResources.Ok);
                }
                // Reached after a failed send or a declined confirmation. The button stays
                // disabled until a field change re-enables it.
                btnSend.IsEnabled = false;
                isTapped = false;
                SetBusy(false);
            });
        }

        /// <summary>
        /// Sends the sweater size id to the client and then copies it into App.CurrentUser.
        /// btnSendOther is enabled only by a picker OK that carried a SweaterSizeModel, so
        /// SelectedItem is expected to hold one here.
        /// </summary>
        private void ButSendPersonalInformations_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;
            SetBusy(true);
            Device.BeginInvokeOnMainThread(() =>
            {
                var sweaterSizeId = (sweaterSizePicker.SelectedItem as SweaterSizeModel).Id;
                App.DranoLixApiClient.ChangePersonalInformations(sweaterSizeId);
                App.CurrentUser.SweaterSizeId = sweaterSizeId;
                // Stays disabled until the next picker OK.
                btnSendOther.IsEnabled = false;
                isTapped = false;
                SetBusy(false);
            });
        }

        /// <summary>
        /// Constructing MailAddress checks the email format, and a malformed address raises
        /// FormatException, which shows InvalidEmailFormat. The save button is enabled only for
        /// non-empty text.
        /// </summary>
        private async void SaveStoreEmail_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            try
            {
                var mail = new MailAddress(txtStoreEmail.Text);
                var result = App.DranoLixApiClient.UpdateStoreEmail(txtStoreEmail.Text);
                if (result.Result == Result.Success)
                {
                    // App.CurrentUser is updated only after the server reports success.
                    App.CurrentUser.StoreEmail = txtStoreEmail.Text;
                    await DisplayAlert(AppResources.Success, AppResources.SavedSuccessfully, AppResources.Ok);
                }
                else
                {
                    await DisplayAlert(AppResources.Error, AppResources.CantSaveInformation, AppResources.Ok);
                }
            }
            catch (FormatException)
            {
                await DisplayAlert(AppResources.Error, AppResources.InvalidEmailFormat, AppResources.Ok);
            }
            // Reached after whichever alert was shown has been dismissed.
            isTapped = false;
        }

        private void SetBusy(bool isBusy)
        {
            // aiLayout serves as the busy overlay, shown or hidden with its visibility.
            aiLayout.IsVisible = isBusy;
        }

        /// <summary>
        /// A null id shows NoSelection. Otherwise the id must exist in SweaterSizes, because the
        /// name of the first match is displayed.
        /// </summary>
        private void SetSweaterSizeLabelText(int? sweaterSizeId)
        {
            if (sweaterSizeId.HasValue)
            {
                lblSweaterSize.Text = viewModel.SweaterSizes.Find(x => x.Id == sweaterSizeId.Value).Name;
            }
            else
            {
                lblSweaterSize.Text = AppResources.NoSelection;
            }
        }

        /// <summary>
        /// Updates only the label and enables sending. Nothing is stored until
        /// ButSendPersonalInformations_OnClicked runs.
        /// </summary>
        private void SweaterSizePicker_OnOkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            var model = e.NewValue as SweaterSizeModel;
            if (model != null)
            {
                SetSweaterSizeLabelText(model.Id);
                sweaterSizePicker.IsOpen = false;
                btnSendOther.IsEnabled = true;
            }
        }

        private void SweaterSizeTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            // Set and cleared within the same synchronous call, so this check only blocks while
            // another handler holds the guard.
            isTapped = true;
            sweaterSizePicker.IsOpen = true;
            isTapped = false;
        }

        private async void TapGestureRecognizer_OnTapped
        (object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;
            // The guard is held until the modal push completes.
            await Navigation.PushModalAsync(new EmergencyContactsPage());
            isTapped = false;
        }

        private void TxtEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The send button is enabled only while all six contact fields are non-empty.
            btnSend.IsEnabled = !string.IsNullOrEmpty(txtEmail.Text) && txtEmail.Text.Length > 0 &&
                                !string.IsNullOrEmpty(txtAddress.Text) && txtAddress.Text.Length > 0 &&
                                !string.IsNullOrEmpty(txtCity.Text) && txtCity.Text.Length > 0 &&
                                !string.IsNullOrEmpty(txtPostalCode.Text) && txtPostalCode.Text.Length > 0 &&
                                !string.IsNullOrEmpty(txtCellPhone.Text) && txtCellPhone.Text.Length > 0 &&
                                !string.IsNullOrEmpty(txtHiringDate.Text) && txtHiringDate.Text.Length > 0;
        }

        private void TxtHiringDate_OnValueChanged(object sender, Syncfusion.XForms.MaskedEdit.ValueChangedEventArgs eventargs)
        {
            // The masked hire-date editor raises ValueChanged rather than TextChanged, so it
            // reuses the same check. That check reads the fields directly and ignores its null
            // arguments.
            TxtEditor_TextChanged(null, null);
        }

        private void TxtStoreEmail_OnTextChanged_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The save button is enabled only while the store email box holds some text.
            btnSsaveStoreEmail.IsEnabled = !string.IsNullOrEmpty(txtStoreEmail.Text);
        }
    }
}
