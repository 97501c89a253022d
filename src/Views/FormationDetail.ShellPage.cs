/*
 * Code-behind for a formation detail page that sends the user to other pages and to device apps
 * for calling, emailing and browsing. The page forwards tab taps and navigation to its view model,
 * and reads contact details straight from its labels. A subscription made in the constructor
 * returns to the login page when the API client reports that the application has quit. Back
 * presses are swallowed, so leaving the page depends on the page's own navigation.
 */
using System;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Config;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.Utils;
using Pelberia.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormationDetail : ContentPage
    {
        private MediaFile _file;
        private FormationDetailViewModel _viewModel;
        private ReferenceCode _referenceCode;

        public FormationDetail()
        {
            InitializeComponent();


            // The handler uses the absolute route "//LoginPage", so the Shell navigation stack is
            // replaced rather than pushed onto.
            MessagingCenter.Subscribe<Core.Api.ApiRestClient, string>(this, Constants.ApplicationQuitteded, async (sender, value) =>
            {
                await Shell.Current.GoToAsync("//LoginPage");
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await DesignerHelpers.SetDesignerData(BindingContext, _viewModel);
     
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so Xamarin.Forms does not
            // pop the page.
            return true;
        }

        private async void OnFormationCardTapped(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync($"{DETAILFORMATEVENT}?param={_viewModel.Formation.ExternalId}");
        }

        private void FixedTabViewTabTapped(object sender, Syncfusion.XForms.TabView.TabItemTappedEventArgs e)
        {
            // The tab title is lowercased before it reaches the command, so a tab titled
            // "Programme" arrives as "programme".
            _viewModel.IsDetailFormationByTabsEvent.Execute(e.TabItem.Title.ToLower());
        }

        private async void IconButtonPrint_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync($"{FORMATIONFORMPOPUP}?param={_viewModel.Formation.ExternalId}");
        }

        private async void PhoneContactTapped(object sender, EventArgs e)
        {
            try
            {
                var phone = PhoneNumber.Text;
                PhoneDialer.Open(phone);
            }
            catch (ArgumentNullException anEx)
            {
                // Phone number was null or white space
            }
            catch (FeatureNotSupportedException ex)
            {
                // Phone Dialer is not supported on this device.
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
        }

        private async void MailContactTapped(object sender, EventArgs e)
        {
            try
            {
                var email = EmailContact.Text;
                // Each settings getter is awaited twice, once for the null test and once for the
                // value. With message "Bonjour" and forward "abc" the body is "Bonjour/abc". With
                // a null message it is "/abc". With both null it is empty.
                EmailMessage message = new EmailMessage()
                {
                    Subject = "Demande d'informations",
                    To = new System.Collections.Generic.List<string>() { email },
                    Body = ((await SettingsHelper.GetDefaultOrgMessage(AppConstants.DefaultOrgMessageKey)) == null ? String.Empty : await SettingsHelper.GetDefaultOrgMessage(AppConstants.DefaultOrgMessageKey)) +
                    ((await SettingsHelper.GetOrgForward(AppConstants.OrgFwdKey)) == null ? String.Empty : $"/{await SettingsHelper.GetOrgForward(AppConstants.OrgFwdKey)}")
                };
                await Email.ComposeAsync(message);

            }
            catch (ArgumentNullException anEx)
            {
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
        }

        private async void LinkTapped(object sender, EventArgs e)
        {
            try
            {
                var link = this.WebLink.Text;
                // A null link throws ArgumentNullException from the Uri constructor. A malformed
                // link falls to the general catch, so the tap silently does nothing.
                await Launcher.OpenAsync(new Uri(link));
            }
            catch (ArgumentNullException anEx)
            {
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
        }

        public async Task<byte[]> ReadFully(System.IO.Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                int read;
                // Reading goes in 16 KB chunks until ReadAsync returns 0. A 40 KB stream takes
                // reads of 16, 16 and 8 KB, then one empty read.
                while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
