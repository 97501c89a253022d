// Stand-in for Syncfusion.DataSource: the items a list shows (DisplayItems) are its Source passed through Filter; groups are held, not applied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Syncfusion.DataSource
{
    public class DataSource
    {
        private IEnumerable source;

        public IEnumerable Source
        {
            get => source;
            set
            {
                if (source is INotifyCollectionChanged old)
                    old.CollectionChanged -= SourceChanged;
                source = value;
                if (source is INotifyCollectionChanged now)
                    now.CollectionChanged += SourceChanged;
                RefreshFilter();
            }
        }

        public Predicate<object> Filter { get; set; }

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        public DisplayItems DisplayItems { get; } = new DisplayItems();

        public void RefreshFilter() => DisplayItems.Reset(source?.Cast<object>().Where(item => Filter == null || Filter(item)).ToList() ?? new List<object>());

        private void SourceChanged(object sender, NotifyCollectionChangedEventArgs e) => RefreshFilter();
    }

    public class DisplayItems : ObservableCollection<object>
    {
        internal void Reset(IEnumerable<object> items)
        {
            Items.Clear();
            foreach (var item in items)
                Items.Add(item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public class GroupDescriptor
    {
        public string PropertyName { get; set; }
    }
}

namespace Syncfusion.DataSource.Extensions
{
    public static class FunctionalExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new ObservableCollection<T>(source);
    }
}
