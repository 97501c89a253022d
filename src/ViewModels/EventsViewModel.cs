/*
 * Loads all events at construction and each time ItemsSourcesRefresh is called. It splits them by
 * event date, measured against the current UTC time, into upcoming and past lists, each with a
 * flag saying whether it has entries. Each load replaces the lists with new collections rather
 * than editing them, and the setters notify on each assignment.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Pelberia.Mobile.ViewModels
{
    public class EventsViewModel : BaseViewModel
    {
        private bool hasEventsToCome;
        private bool hasPastEvents;

        public EventsViewModel()
        {
            ItemsSourcesRefresh();
        }

        public ObservableCollection<EventModel> EventsToCome
        {
            get { return eventsToCome; }
            set
            {
                eventsToCome = value;
                NotifyPropertyChanged("EventsToCome");
            }
        }

        public bool HasEventsToCome
        {
            get { return hasEventsToCome; }
            set
            {
                hasEventsToCome = value;
                NotifyPropertyChanged("HasEventsToCome");
            }
        }

        public bool HasPastEvents
        {
            get { return hasPastEvents; }
            set
            {
                hasPastEvents = value;
                NotifyPropertyChanged("HasPastEvents");
            }
        }

        public ObservableCollection<EventModel> PastEvents
        {
            get { return pastEvents; }
            set
            {
                pastEvents = value;
                NotifyPropertyChanged("PastEvents");
            }
        }

        /// <summary>
        /// Backing stores for the two public collections, declared as private auto-properties. Both
        /// stay null until a successful load that returns data.
        /// </summary>
        private ObservableCollection<EventModel> eventsToCome { get; set; }

        private ObservableCollection<EventModel> pastEvents { get; set; }

        public void ItemsSourcesRefresh()
        {
            var result = App.DranoLixApiClient.GetAllEvents();
            // When the call fails or the data is null, the previous lists and flags stay as they
            // were.
            if (result.Result != Result.Success)
                return;

            if (result.Data != null)
            {
                // An event dated exactly now counts as past, because upcoming requires a later
                // date. UtcNow is read again for each event in each filter.
                EventsToCome = new ObservableCollection<EventModel>(result.Data
                                                                        .Where(x => x.EventDate > DateTime.UtcNow));
                HasEventsToCome = EventsToCome.Count > 0;

                PastEvents = new ObservableCollection<EventModel>(result.Data
                                                                        .Where(x => x.EventDate <= DateTime.UtcNow));
                HasPastEvents = PastEvents.Count > 0;
            }
        }
    }
}
