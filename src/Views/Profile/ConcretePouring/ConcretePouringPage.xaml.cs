/*
 * Code-behind for a page that lists concrete pourings from a bound view model and reacts to taps
 * by opening popups, pickers or a modal users page, or by refreshing and filtering the list. Data
 * loads run on the thread pool between busy-indicator updates posted to the main thread. A shared
 * isTapped flag makes guarded handlers return early while another guarded handler is still
 * running. Search typing is debounced through a swappable cancellation token source before the
 * view model filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.PopupLayout;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringPage : ContentPage
    {
        #region Private Fields

        private readonly BusyIndicatorHelper busyHelper = new BusyIndicatorHelper();
        private readonly ConcretePouringViewModel viewModel = new ConcretePouringViewModel();
        /// <summary>
        /// Replaced on every keystroke so that only the latest pending search delay can complete.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();
        /// <summary>
        /// Re-entry guard shared by the tap handlers and the search handler, set and cleared within
        /// each guarded handler.
        /// </summary>
        private bool isTapped;

        #endregion

        #region CTOR

        public ConcretePouringPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
            // Lets the bound menu command open the actions popup for the item passed as its
            // parameter.
            viewModel.OpenMenuActionCommand = new Command(OpenMenuAction);
            Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.ConcretePouring); });
            RefreshConcretePourings();
        }

        #endregion



        #region Methods

        private void ActionsPopup_OnOpened(object sender, EventArgs e)
        {
            // Reads the popup's native object and its content template by member name through
            // reflection, so both lookups depend on those internal names.
            var popup = actionsPopup.GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(actionsPopup);
            var stackLayout = popup.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate")).GetValue(popup);
            // One counter is captured by both callbacks, so whichever runs first starts at once
            // and the next waits 100 ms, staggering the two bounce animations.
            var milliseconds = 00;
            new List<string>()
            {
                "infoGrid",
                "phoneGrid",
            }.ForEach(x =>
            {
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Task.Delay(milliseconds);
                        milliseconds += 100;
                        await (stackLayout as StackLayout).FindByName<PancakeView>(x).ScaleTo(1, 250, Easing.BounceOut);
                    });
                });
            });
        }

        private void Calendar_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;
            isTapped = true;
            // Show is not awaited, so the flag is cleared in the same call.
            calendarPopup.Show(false);
            isTapped = false;
        }

        private async void call_onTapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;
            isTapped = true;
            actionsPopup.IsOpen = false;
            // Because the modal push is awaited, the flag stays set until navigation finishes,
            // blocking other guarded taps meanwhile.
            await Navigation.PushModalAsync(new ConcretePouringUsersPage(viewModel.SelectedConcretePouring.Id), true);
            isTapped = false;
        }
        
        /// <summary>
        /// Marks the page busy, reloads items on a background thread, then clears the busy state on
        /// the main thread.
        /// </summary>
        private async void RefreshConcretePourings()
        {
            Device.BeginInvokeOnMainThread(() => { busyHelper.SetIsBusy(true); });
            await Task.Run(() =>
            {
                viewModel.ItemSourceRefresh();
            });
            Device.BeginInvokeOnMainThread(() => { busyHelper.SetIsBusy(false); });
        }

        private void ClearSearch_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;
            // Setting the flag before clearing the text makes the text-changed handler return
            // early, so no debounced filter runs and ClearFilter resets the list directly.
            isTapped = true;
            searchEntry.Text = String.Empty;
            viewModel.ClearFilter();
            isTapped = false;
        }

        private void Detail_OnTapped(object sender, EventArgs e)
        {
            // Taps without a ConcretePouringModel parameter are ignored.
            if (!(e is TappedEventArgs args))
            {
                return;
            }

            if (!(args.Parameter is ConcretePouringModel model))
            {
                return;
            }
            if (isTapped)
                return;
            isTapped = true;
            viewModel.SelectedConcretePouring = model;
            popupSelectedConcretePouring.IsOpen = true;
            isTapped = false;
        }

        private void Filter_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;
            isTapped = true;
            regionPicker.IsOpen = true;
            isTapped = false;
        }

        private void OpenMenuAction(object obj)
        {
            if (!(obj is ConcretePouringModel data))
            {
                return;
            }
            if (isTapped)
                return;
            isTapped = true;
            viewModel.SelectedConcretePouring = data;
            actionsPopup.IsOpen = true;
            isTapped = false;
        }

        private void PullToRefresh_OnRefreshing(object sender, EventArgs e)
        {
            // The refresh runs synchronously on the UI thread between these two assignments.
            pullToRefresh.IsRefreshing = true;
            viewModel.ItemSourceRefresh();
            pullToRefresh.IsRefreshing = false;
        }

        private void RegionPicker_OnOkButtonClicked(object sender, SelectionChangedEventArgs e)
        {
            // Only a RegionModel selection applies the region code, reloads and closes the picker;
            // otherwise the picker stays open.
            if (e.NewValue is RegionModel _Region)
            {
                viewModel.FilteredRegion = _Region.Code;
                viewModel.ItemSourceRefresh();
                regionPicker.IsOpen = false;
            }
        }

        private async void SfCalendar_OnSelectionChanged(object sender, Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs e)
        {
            // Waits until a range of at least two dates exists; for three selected dates,
            // DateAdded[0] and DateAdded[2] become the range bounds.
            if (e.DateAdded.Count <= 1)
                return;
            Device.BeginInvokeOnMainThread(() =>
            {
                calendarPopup.IsOpen = false;
                searchEntry.Text = String.Empty;
                busyHelper.SetIsBusy(true);
            });
            await Task.Run(() =>
            {
                viewModel.SetRangeDates(e.DateAdded[0].ConvertToDateKey(), e.DateAdded[(e.DateAdded.Count) - 1].ConvertToDateKey());
                viewModel.ItemSourceRefresh();
            });
            Device.BeginInvokeOnMainThread(() => { busyHelper.SetIsBusy(false); });
        }

        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (isTapped)
                return;
            // Cancels the previous delay while installing a new source; typing "a" then "b" within
            // 500 ms cancels the first delay, so only Filter("ab") runs.
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            // The continuation runs only if the delay completes uncancelled, and on the captured
            // UI synchronization context.
            Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token).ContinueWith(a =>
                    viewModel.Filter(e.NewTextValue)
                , CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void view_onTapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;
            isTapped = true;
            // Closing the actions popup is this handler's only action.
            actionsPopup.IsOpen = false;
            isTapped = false;
        }

        #endregion
    }
}
