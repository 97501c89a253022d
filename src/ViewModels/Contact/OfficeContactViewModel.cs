/*
 * Loads contact groups and office contacts from the App's API client once, at construction, and
 * pairs them with commands that forward phone and email actions to the PhoneCall and EmailCall
 * helpers.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels.Contact
{
    public class OfficeContactViewModel
    {
        public OfficeContactViewModel()
        {
            Groups = App.DranoLixApiClient.GetContactGroups().Data;
            OfficeContacts = App.DranoLixApiClient.GetOfficeContacts().Data;
            PhoneCallCommand = new Command(PhoneCall.PhoneCallClicked);
            EmailCallCommand = new Command(EmailCall.EmailCallClicked);
        }

        public ICommand EmailCallCommand { get; set; }

        public ContactGroupModel[] Groups { get; set; }

        public ContactModel[] OfficeContacts { get; set; }

        public ICommand PhoneCallCommand { get; set; }

        /// <summary>
        /// Plain auto-property with no change notification, as the class has no base view model to
        /// raise one, so bindings do not see a later change.
        /// </summary>
        public ContactGroupModel SelectedGroup { get; set; }
    }
}
