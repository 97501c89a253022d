/*
 * Code-behind for a page that lets the user pick a card or certificate from a popup picker and
 * filter a skills list by search text. The constructor binds the view model and installs item
 * templates. Picker handlers run the chosen item's command and recolor items as the selection
 * moves. The search handlers install or remove the FilterSkills predicate on the skills list and
 * refresh it.
 */
using System;
using System.Net.Http;
using Microsoft.IdentityModel.Tokens;
using Syncfusion.Core.XForms;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels.Profile;
using Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardsCertificatesPage : ContentPage
    {
        /// <summary>
        /// Created with the page and used as its binding context, so the bindings and these
        /// handlers share one instance.
        /// </summary>
        readonly CardsCertificatesViewModel viewModel = new CardsCertificatesViewModel();
        /// <summary>
        /// Shared by the add and OK handlers; while set, either handler returns at once without
        /// acting.
        /// </summary>
        private bool isTapped = false;
        public CardsCertificatesPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
            cardPicker.ItemTemplate = CreateCardNameTemplate();
            // Both templates receive this page, through parentValues and root respectively, so the
            // generated item views can reach the page.
            ProjectListView.ItemTemplate = new DataTemplate(() => new CardItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate());
            listView.ItemTemplate = new DataTemplate(() => new SkillTemplate { root = this }.LoadDataTemplate());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs every time the page appears, not only after construction.
            viewModel.ItemSourceRefresh();
        }

        private void Add_OnTapped(object sender, EventArgs e)
        {
            if(isTapped) return;
            isTapped = true;
            cardPicker.IsOpen = true;
            isTapped = false;
        }

        private void CardPicker_OnOkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            if(isTapped) return;
            isTapped = true;
            // Only a CardCertificateModel selection runs its command and closes the picker; any
            // other value leaves the picker open.
            if(e.NewValue is CardCertificateModel item)
            {
                item.Command.Execute(null);
                cardPicker.IsOpen = false;
            }
            isTapped = false;
        }

        private void Picker_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            if(sender is Syncfusion.SfPicker.XForms.SfPicker picker)
            {
                // The newly selected item takes the picker's selected text color and the previous
                // one reverts to the unselected color.
                if(e.NewValue != null)
                {
                    ((CardCertificateModel)e.NewValue).ColorValue = picker.SelectedItemTextColor;
                }

                if(e.OldValue != null)
                {
                    ((CardCertificateModel)e.OldValue).ColorValue = picker.UnSelectedItemTextColor;
                }
            }
        }

        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if(listView.DataSource != null)
            {
                // The predicate reads searchEntry.Text each time it runs, so installing it again
                // on every keystroke is harmless.
                listView.DataSource.Filter = FilterSkills;
                listView.DataSource.RefreshFilter();
            }
        }

        private bool FilterSkills(object obj)
        {
            if(!(obj is SkillModel info))
            {
                // Items that are not SkillModel are always hidden.
                return false;
            }
            if(string.IsNullOrEmpty(searchEntry.Text))
            {
                return true;
            }
            else
            {
                // Case-insensitive substring match with both sides trimmed: a search of " Weld"
                // becomes "weld", which is found in "welding", so a skill named Welding is shown.
                return info.SkillName.Trim().ToLower().Contains(searchEntry.Text.Trim().ToLower());
            }
        }

        private void ClearSearch_OnTapped(object sender, EventArgs e)
        {
            if(listView.DataSource != null)
            {
                listView.DataSource.Filter = null;
                // Clearing the text can raise the text-changed handler, which reinstalls
                // FilterSkills; with empty text that predicate passes every skill.
                searchEntry.Text = string.Empty;
                listView.DataSource.RefreshFilter();
            }
        }
    }
}
