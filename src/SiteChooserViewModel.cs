/*
 * Exposes a bindable list of site models. The constructor seeds it with a list from the caller,
 * and RefreshModel replaces it with projects fetched from the API client for the current user and
 * the coming Saturday.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelberia.Mobile
{
    public class SiteChooserViewModel : BaseViewModel
    {
        #region Fields

        private List<SiteOpenSaturdayModel> sites;

        #endregion Fields

        #region Constructors

        public SiteChooserViewModel(List<SiteOpenSaturdayModel> sites)
        {
            Sites = sites;
        }

        #endregion Constructors

        #region Properties

        public List<SiteOpenSaturdayModel> Sites { get => sites; set { sites = value; NotifyPropertyChanged(nameof(Sites)); } }

        #endregion Properties

        #region Methods

        public void RefreshModel()
        {
            // Today's date is marked as UTC with its clock value unchanged, then passed to
            // GetNextWeekday with Saturday. The result replaces Sites as a whole and raises one
            // change notification.
            Sites = App.DranoLixApiClient.GetAllProjectsFromSurintendant(App.CurrentUser.Username, DateTimeHelper.GetNextWeekday(DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc), DayOfWeek.Saturday)).Data.ToList();
        }

        #endregion Methods
    }
}
