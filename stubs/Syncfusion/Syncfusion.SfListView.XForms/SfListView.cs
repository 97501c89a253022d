// Stand-in for Syncfusion.ListView.XForms: SfListView builds one view per displayed item from ItemTemplate (ItemViews);
// SendItemTapped, SendSwipeStarted, SendSwipeEnded and SendLoaded raise what a finger and the platform would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode { None, Height, DynamicHeight }

    public enum SelectionMode { None, Single, SingleDeselect, Multiple }

    public enum ScrollToPosition { MakeVisible, Start, Center, End }

    public enum DragStartMode { None, OnHold, OnDragIndicator }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData) => ItemData = itemData;

        public object ItemData { get; }
        public object DataItem => ItemData;
    }

    public class SwipeStartedEventArgs : EventArgs
    {
        public int ItemIndex { get; internal set; }
    }

    public class SwipeEndedEventArgs : EventArgs
    {
        public int ItemIndex { get; internal set; }
        public double SwipeOffset { get; internal set; }
    }

    public class ListViewLoadedEventArgs : EventArgs { }

    public class LayoutManager
    {
        /// <summary>
        /// ScrollToRowIndex has an empty body, so nothing moves; Syncfusion's layout manager
        /// scrolls the list to that row.
        /// </summary>
        public void ScrollToRowIndex(int rowIndex, bool disableAnimation = false) { }
    }

    public class SfListView : Layout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b).DataSource.Source = (IEnumerable)n);
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(DataSource.DataSource), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b).DataSourceChanged((DataSource.DataSource)o, (DataSource.DataSource)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b).Refresh());
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView));
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView));
        public static readonly BindableProperty RightSwipeTemplateProperty = BindableProperty.Create(nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView));
        public static readonly BindableProperty SelectedItemTemplateProperty = BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView));
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfListView),
            defaultValueCreator: b => new ObservableCollection<object>());
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);
        public static readonly BindableProperty AutoFitModeProperty = BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView));
        public static readonly BindableProperty DragStartModeProperty = BindableProperty.Create(nameof(DragStartMode), typeof(DragStartMode), typeof(SfListView));
        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 48d);
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView));
        public static readonly BindableProperty SelectionBackgroundColorProperty = BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);
        public static readonly BindableProperty FocusBorderColorProperty = BindableProperty.Create(nameof(FocusBorderColor), typeof(Color), typeof(SfListView), Color.Default);
        public static readonly BindableProperty IsStickyHeaderProperty = BindableProperty.Create(nameof(IsStickyHeader), typeof(bool), typeof(SfListView));
        public static readonly BindableProperty IsStickyFooterProperty = BindableProperty.Create(nameof(IsStickyFooter), typeof(bool), typeof(SfListView));
        public static readonly BindableProperty AllowSwipingProperty = BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView));

        private readonly List<View> itemViews = new List<View>();
        private bool realized;

        public SfListView() => DataSource = new DataSource.DataSource();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataSource.DataSource DataSource { get => (DataSource.DataSource)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public DataTemplate RightSwipeTemplate { get => (DataTemplate)GetValue(RightSwipeTemplateProperty); set => SetValue(RightSwipeTemplateProperty, value); }
        public DataTemplate SelectedItemTemplate { get => (DataTemplate)GetValue(SelectedItemTemplateProperty); set => SetValue(SelectedItemTemplateProperty, value); }
        public ObservableCollection<object> SelectedItems { get => (ObservableCollection<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public DragStartMode DragStartMode { get => (DragStartMode)GetValue(DragStartModeProperty); set => SetValue(DragStartModeProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public Color SelectionBackgroundColor { get => (Color)GetValue(SelectionBackgroundColorProperty); set => SetValue(SelectionBackgroundColorProperty, value); }
        public Color FocusBorderColor { get => (Color)GetValue(FocusBorderColorProperty); set => SetValue(FocusBorderColorProperty, value); }
        public bool IsStickyHeader { get => (bool)GetValue(IsStickyHeaderProperty); set => SetValue(IsStickyHeaderProperty, value); }
        public bool IsStickyFooter { get => (bool)GetValue(IsStickyFooterProperty); set => SetValue(IsStickyFooterProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }

        public LayoutManager LayoutManager { get; } = new LayoutManager();

        // The views built from ItemTemplate, one per displayed item, with the item as binding context. The platform builds them
        // when the list is drawn, not when its items are set: here when they are first read.
        public IReadOnlyList<View> ItemViews
        {
            get
            {
                if (!realized)
                {
                    realized = true;
                    foreach (var item in DataSource.DisplayItems)
                        if (Create(ItemTemplate, item) is View view)
                            itemViews.Add(view);
                }
                return itemViews;
            }
        }

        // The view built from RightSwipeTemplate for the item being swiped, until ResetSwipe.
        public View SwipeView { get; private set; }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;
        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;
        public event EventHandler<ListViewLoadedEventArgs> Loaded;

        /// <summary>
        /// Both ScrollTo overloads are empty in this stub, whereas Syncfusion's SfListView scrolls
        /// to the given offset or item.
        /// </summary>
        public void ScrollTo(double offset, bool disableAnimation) { }

        public void ScrollTo(object item, ScrollToPosition position, bool disableAnimation) { }

        /// <summary>
        /// startIndex, endIndex and canReload are ignored: every item view is dropped and is
        /// rebuilt on the next read of ItemViews. Syncfusion's version can refresh only the given
        /// range of items.
        /// </summary>
        public void RefreshListViewItem(int startIndex = -1, int endIndex = -1, bool canReload = false) => Refresh();

        public void RefreshView() => Refresh();

        /// <summary>
        /// The animated argument is ignored, and the swipe view is detached at once; Syncfusion's
        /// list resets the swiped item with or without animation as asked.
        /// </summary>
        public void ResetSwipe(bool animated = true)
        {
            if (SwipeView != null)
                SwipeView.Parent = null;
            SwipeView = null;
        }

        public void SendLoaded() => Loaded?.Invoke(this, new ListViewLoadedEventArgs());

        public void SendItemTapped(object item)
        {
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
            if (SelectionMode == SelectionMode.None)
                return;
            var selected = SelectedItems;
            // In SingleDeselect mode this stub acts as in Single mode: tapping the already
            // selected item clears it and adds it again, so it stays selected. Syncfusion's list
            // deselects it in that mode.
            if (SelectionMode == SelectionMode.Multiple && selected.Contains(item))
                selected.Remove(item);
            else
            {
                if (SelectionMode != SelectionMode.Multiple)
                    selected.Clear();
                selected.Add(item);
            }
        }

        public void SendSwipeStarted(int itemIndex)
        {
            ResetSwipe();
            SwipeStarted?.Invoke(this, new SwipeStartedEventArgs { ItemIndex = itemIndex });
            SwipeView = Create(RightSwipeTemplate, DataSource.DisplayItems[itemIndex]);
        }

        public void SendSwipeEnded(int itemIndex, double swipeOffset) => SwipeEnded?.Invoke(this, new SwipeEndedEventArgs { ItemIndex = itemIndex, SwipeOffset = swipeOffset });

        private void DataSourceChanged(DataSource.DataSource oldSource, DataSource.DataSource newSource)
        {
            if (oldSource != null)
                oldSource.DisplayItems.CollectionChanged -= DisplayItemsChanged;
            newSource.DisplayItems.CollectionChanged += DisplayItemsChanged;
            newSource.Source = ItemsSource;
        }

        private void DisplayItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void Refresh()
        {
            foreach (var view in itemViews)
                view.Parent = null;
            itemViews.Clear();
            realized = false;
        }

        private View Create(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            var content = template?.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View;
            if (view == null)
                return null;
            view.BindingContext = item;
            view.Parent = this;
            return view;
        }
    }
}
