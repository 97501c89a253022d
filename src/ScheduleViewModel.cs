using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    /// <summary>
    /// This view model raises its own PropertyChanged events instead of deriving from
    /// BaseViewModel.
    /// </summary>
    public class ScheduleViewModel : INotifyPropertyChanged
    {
        #region Fields

        private DispatchModel dispatch;
        private bool hasLightWorks;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleViewModel"/> class.
        /// </summary>
        /// <param name="dispatch">The dispatch.</param>
        /// <param name="choosenDate">The choosen date.</param>
        public ScheduleViewModel(DispatchModel dispatch, DateTime choosenDate)
        {
            // This assigns the field directly, so no PropertyChanged is raised during
            // construction.
            this.dispatch = dispatch;
            ChoosenDate = choosenDate;

            // Workers are fetched only when there is a dispatch and the user has a role. Otherwise
            // HasLightWorks stays false.
            if (this.dispatch != null)
            {
                if (App.CurrentUser.EmployeeRoleId != null)
                {
                    var workerList = App.DranoLixApiClient.GetWorkerList(dispatch.ProjectNumber, choosenDate).Data;
                    // A null or empty worker list leaves HasLightWorks false. Only light works are
                    // checked here, not absences.
                    if (!(workerList is null || workerList.Length == 0))
                    {
                        HasLightWorks = workerList.ToList().Exists(x => x.LightWorkDateKeyStart != null);
                    }
                }
            }

            // The commands are created after the worker lookup. Their order does not matter, since
            // neither runs during construction.
            OpenMapCommand = new Command(MapClicked);
            OpenPhoneCallCommand = new Command(PhoneCall.PhoneCallClicked);
        }

        #endregion Constructors

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets the choosen date.
        /// </summary>
        /// <value>
        /// The choosen date.
        /// </value>
        public DateTime ChoosenDate { get; set; }

        /// <summary>
        /// Gets or sets the dispatch.
        /// </summary>
        /// <value>
        /// The dispatch.
        /// </value>
        public DispatchModel Dispatch
        {
            get
            {
                return dispatch;
            }
            set
            {
                dispatch = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [displaying last schedule mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [displaying last schedule mode]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayingLastScheduleMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [has light works].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has light works]; otherwise, <c>false</c>.
        /// </value>
        public bool HasLightWorks
        {
            get
            {
                return hasLightWorks;
            }
            set
            {
                hasLightWorks = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the not available label.
        /// </summary>
        /// <value>
        /// The not available label.
        /// </value>
        public string NotAvailableLabel { get => HtmlHelper.NotAvailable(); }

        /// <summary>
        /// Gets or sets the open map command.
        /// </summary>
        /// <value>
        /// The open map command.
        /// </value>
        public ICommand OpenMapCommand { get; set; }

        /// <summary>
        /// Gets or sets the open phone call command.
        /// </summary>
        /// <value>
        /// The open phone call command.
        /// </value>
        public ICommand OpenPhoneCallCommand { get; set; }

        /// <summary>
        /// Gets or sets the person in charge command.
        /// </summary>
        /// <value>
        /// The person in charge command.
        /// </value>
        public Command PersonInChargeCommand { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The command parameter must be a ScheduleViewModel. Any other object, or null, does
        /// nothing.
        /// </summary>
        private async void MapClicked(object obj)
        {
            var currentScheduleModel = obj as ScheduleViewModel;
            if (currentScheduleModel == null)
                return;

            // This reads the parameter's dispatch field. A null address becomes empty, and
            // platforms other than iOS and Android do nothing.
            var address = currentScheduleModel.dispatch.ProjectAddress ?? "";

            if (Device.RuntimePlatform == Device.iOS)
                await Xamarin.Essentials.Launcher.OpenAsync("http://maps.apple.com/?daddr=" + address);
            else if (Device.RuntimePlatform == Device.Android)
                await Xamarin.Essentials.Launcher.OpenAsync("http://maps.google.com/?daddr=" + address);
        }

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so setters call this without
            // arguments. With no subscribers, nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Methods
    }
}
