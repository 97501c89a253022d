/*
 * Drives a test screen with a list of strings that each refresh swaps between plain numbers and
 * "TEXT"-prefixed numbers, and with grid rows for the tab menu and the data chosen by platform.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Pelberia.Mobile
{
    public class TestViewModel : Pelberia.Mobile.ViewModels.BaseViewModel
    {
        private int dataRowIndex;
        private bool numberMode;
        private bool isRefreshing;
        private int tabMenuRowIndex;
        private int tabMenuSelected;

        public TestViewModel()
        {
            this.numberMode = true;
            this.Details = new List<string>();

            for (var i = 1; i <= 50; i++)
            {
                Details.Add(i.ToString());
            }

            // On Android the tab menu takes row 0 and the data row 1; on other platforms the two
            // rows swap.
            this.TabMenuRowIndex = Xamarin.Forms.Device.RuntimePlatform == "Android" ? 0 : 1;
            this.DataRowIndex = Xamarin.Forms.Device.RuntimePlatform == "Android" ? 1 : 0;
        }

        public int DataRowIndex
        {
            get => this.dataRowIndex;
            set
            {
                this.dataRowIndex = value;
                this.NotifyPropertyChanged();
            }
        }

        public List<string>Details { get; set; }

        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set
            {
                this.isRefreshing = value;
                this.NotifyPropertyChanged();
            }
        }

        public ICommand RefreshCommand { get; set; }

        public int TabMenuRowIndex
        {
            get => this.tabMenuRowIndex;
            set
            {
                this.tabMenuRowIndex = value;
                this.NotifyPropertyChanged();
            }
        }

        public int TabMenuSelected
        {
            get => this.tabMenuSelected;

            set
            {
                this.tabMenuSelected = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Each call toggles numberMode and builds 200 entries numbered 0 to 199, such as "5" in
        /// number mode or "TEXT5" otherwise. The constructor starts in number mode, so the first
        /// refresh produces text entries.
        /// </summary>
        public void Refresh ()
        {
            // IsRefreshing is raised and lowered within the same synchronous call.
            this.IsRefreshing = true;
            this.numberMode = !this.numberMode;
            this.Details = new List<string>();

            for (var i = 0; i < 200; i++)
            {
                Details.Add((this.numberMode ? "" : "TEXT") + i.ToString());
            }

            // Details has no notifying setter, so the change is announced by name after the new
            // list is built.
            this.NotifyPropertyChanged(nameof(this.Details));

            this.IsRefreshing = false;
        }
    }
}
