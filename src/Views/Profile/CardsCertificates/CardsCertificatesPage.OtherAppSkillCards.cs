/*
 * Backs a page where the user picks a skill card, previews it and records it against the signed-in
 * employee, with a name search over the available cards. OnAppearing restores the employee from
 * stored JSON before the profile loads. The picker sets UserCard, which Add_OnTapped then turns
 * into a stored record and a preview. The search handlers filter a fresh copy of SearchItem into
 * SearchItems and switch between the list and the empty state.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TextInputLayout;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardsCertificatesPage : ContentPage
    {
        #region methods

        public CardsCertificatesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // User must be set here first, because LoadProfile and the add handler both read it.
            User = JsonConvert.DeserializeObject<Employee>(Preferences.EMPLOYEE);

            LoadProfile();
        }

        private void CardPicker_OnOkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            UserCard = (Card) cardPicker.SelectedItem;

            // LoadCards runs without being awaited, so the handler returns before the cards finish
            // loading.
            _ = LoadCards();
        }

        private void Add_OnTapped(object sender, EventArgs e)
        {
            base.OnAppearing();

            // Fixing the culture to en-US keeps the stored date strings in one format, whatever
            // the device culture is.
            CultureInfo toDateConvert = CultureInfo.CreateSpecificCulture("en-US");

            var valueTask = new
            {
                seqno = Guid.NewGuid().ToString(),
                employeenetid = UserCard.Employeenetid,
                subject = UserCard.Name,
                description = UserCard.Code,
                value = DateTime.Now.ToString(toDateConvert),
                expirydate = "01-01-2100",
                event_name = "SKILLCET",
                activedate = DateTime.Now.ToString(toDateConvert),
                employee_id = User.Id,
                weight = string.IsNullOrEmpty(UserCard.Weight) ? 0 : decimal.Parse(UserCard.Weight),
                type = UserCard.CardType
            };

            var valueView = new CardView()
            {
                Name = User.Name,
                Skill = UserCard.Name,
                startdate = DateTime.Now.ToString(toDateConvert),
                expirydate = "To Infinity and Beyond.",
                ActiveVisibility = true
            };
            var viewCardView = new ViewCardView()
            {
               User = User, 
               CardView = valueView, 
               Card = UserCard
            };
            viewCardView.Show();

            // The record is inserted only when the preview raises Result, so closing it any other
            // way stores nothing.
            viewCardView.Result += async (sender2, e2) =>
            {
                await App.LocalDatabaseService.InsertCard(valueTask);

                CheckItems();

                SearchReturn();
                
                // The two delays add up to 800 ms before the profiles are saved.
                await Task.Delay(200);
                
                await Task.Delay(600);

                await SaveProfiles();
            };
        }

        private void ClearSearch_OnTapped(object sender, EventArgs e)
        {
            // Setting the text to empty raises TextChanged, which restores SearchItems to the full
            // list.
            searchEntry.Text = "";
        }

        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change starts again from the full SearchItem copy, so deleting characters
            // widens the result again.
            SearchItems = new ObservableCollection<Card>(SearchItem);

            string query = e.NewTextValue;

            if (!string.IsNullOrEmpty(query))
            {
                query = query.ToUpper();

                // The match ignores case, so typing "wel" becomes "WEL" and matches a card named
                // "Welding".
                var tempList =  new ObservableCollection<Card>(SearchItems.Where(i => i.Name.ToUpper().Equals(query) ||
                        i.Name.ToUpper().Contains(query))).ToList();

                SearchItems = new ObservableCollection<Card>(tempList);

                if (SearchItems != null)
                {
                    if (SearchItems.Count > 0)
                    {
                        ProfileLoaded();
                    }
                    else
                    {
                        NoItem();
                    }
                }
                else
                {
                    listView.ItemsSource = new ObservableCollection<Card>();
                    
                    NoItem();
                }
            }
        }

        private void NoItem()
        {
            // Giving the list a new empty collection clears any results that were shown before.
            listView.ItemsSource = new ObservableCollection<Card>();

            NoSkills = true;
        }

        #endregion
    }
}
