/*
 * Shows events from its own EventsViewModel, opens a modal detail page for a tapped event while
 * logging the view, and reloads items on pull-to-refresh.
 */
using Pelberia.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.Services;
using Syncfusion.ListView.XForms;
using System.Threading.Tasks;

namespace Pelberia.Mobile.Views.Event
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventList2View : ContentView
    {
        private readonly EventsViewModel viewModel;
        /// <summary>
        /// Set while a tap is handled, so further taps are ignored until the modal push completes.
        /// </summary>
        private bool isTapped = false;

        public EventList2View()
        {
            InitializeComponent();

            viewModel = new EventsViewModel();
            this.BindingContext = viewModel;
        }

        public void OnAppearing()
        {

        }

        public void OnDisappearing()
        {

        }

        #region OnTapped
        async void EventListView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if(isTapped)
            {
                return;
            }

            isTapped = true;

            var item = e.ItemData;
            // Items that are not an EventModel cause no navigation, but the tap flag is still
            // cleared.
            var eventModel = item as EventModel;

            if (eventModel != null)
            {
                // Logging runs on a thread-pool task that is not awaited, so navigation does not
                // wait for it; the last argument is "1" when the event has a video URL and "0"
                // otherwise.
                Task.Run(
                 () =>
                 {
                     ActivityLogHelper.Log(ActivityEnum.Events, eventModel.Id, (string.IsNullOrEmpty(eventModel.VideoUrl) ? "0" : "1"));
                 });

                await Navigation.PushModalAsync(new EventDetail(eventModel.Id));
            }

            isTapped = false;
        }
        #endregion

        #region OnRefreshing
        void PullToRefresh_OnRefreshing(object sender, EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;
            viewModel.ItemsSourcesRefresh();
            pullToRefresh.IsRefreshing = false;
        }
        #endregion
    }
}
