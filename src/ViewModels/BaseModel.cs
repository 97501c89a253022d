/*
 * Base for bindable models. It raises PropertyChanged for data binding and exposes a data store
 * resolved through DependencyService, falling back to MockDataStore when none is registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Pelberia.Mobile.Services;
using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Kept out of JSON so that serializing a model never resolves the store. Each read
        /// resolves the store again.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IDataStore<Item> DataStore => DependencyService.Get<IDataStore<Item>>() ?? new MockDataStore();

        /// <summary>
        /// When the new value equals the current one under the type's default comparer, this
        /// returns false and notifies nothing. Otherwise it stores the value, runs onChanged before
        /// raising the event, and returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;

            onChanged?.Invoke();

            OnPropertyChanged(propertyName);

            return true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call can't leave it null.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
