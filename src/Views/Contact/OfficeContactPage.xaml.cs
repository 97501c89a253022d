/*
 * Narrows a contact list by search text and by a group picked in a combo box. The page creates one
 * view model and makes it the binding context, and the filter reads the selected group from it.
 * The group and text handlers install FilterContacts on the list's data source and refresh it.
 * Clearing the search removes the filter entirely.
 */
using System;
using Xamarin.Forms;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels.Contact;
using Syncfusion.XForms.ComboBox;

namespace Pelberia.Mobile.Views.Contact
{
    public partial class OfficeContactPage : ContentPage
    {
        private readonly OfficeContactViewModel viewModel = new OfficeContactViewModel();
        
        public OfficeContactPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
        
        private void ClearSearch_OnTapped(object sender, EventArgs e)
        {
            if (listView.DataSource != null)
            {
                listView.DataSource.Filter = null;
                searchEntry.Text = string.Empty;
                listView.DataSource.RefreshFilter();
            }
        }
        
        private bool FilterContacts(object obj)
        {
            var item = obj as ContactModel;
            
            if (item == null)
            {
                return false;
            }
            
            if (string.IsNullOrEmpty(searchEntry.Text))
            {
                // With no search text, only the group decides which contacts stay, and a null
                // group keeps every contact.
                return viewModel.SelectedGroup == null || item.ContactGroupId == viewModel.SelectedGroup.Id;
            }
            
            // The match ignores case and checks name or role, so "ana" matches a name containing
            // "Ana".
            return (item.CompleteNameSearch.ToLower().Contains(searchEntry.Text.ToLower()) ||
                    item.Role.ToLower().Contains(searchEntry.Text.ToLower()))
                   && (viewModel.SelectedGroup == null || item.ContactGroupId == viewModel.SelectedGroup.Id);
        }
        
        private void Group_OnSelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // Any other value, such as null, drops the group restriction.
            if (e.Value is ContactGroupModel contactGroup)
            {
                viewModel.SelectedGroup = contactGroup;
            }
            else
            {
                viewModel.SelectedGroup = null;
            }
            
            // Without a data source nothing is refiltered, but the stored group still applies on a
            // later refresh.
            if (listView.DataSource != null)
            {
                listView.DataSource.Filter = FilterContacts;
                listView.DataSource.RefreshFilter();
            }
        }
        
        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (listView.DataSource != null)
            {
                listView.DataSource.Filter = FilterContacts;
                listView.DataSource.RefreshFilter();
            }
        }
    }
}
