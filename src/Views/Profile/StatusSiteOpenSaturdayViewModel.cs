/*
 * Presents one site's open-Saturday status, given the site model and an expiry flag. The
 * constructor works out the answered state, the button text and the no-assignment flag, and sets
 * SaturdayDate to the next Saturday. RefreshModel re-reads the same site by project code from the
 * API unless the view is expired, then recomputes HasAnswer.
 */
using System;
using System.Linq;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Views.Profile
{
    public class StatusSiteOpenSaturdayViewModel : BaseViewModel
    {
        private bool hasAnswer;
        private bool isExpired;
        private string respondButtonText;
        private DateTime saturdayDate;
        private bool showNoAssigned;
        private SiteOpenSaturdayModel site;

        public StatusSiteOpenSaturdayViewModel(SiteOpenSaturdayModel site, bool isExpired = false)
        {
            IsExpired = isExpired;
            Site = site;
            // The no-assignment message shows only for a live view without a site; an expired view
            // with a null site shows neither. The field is set directly, so no notification is
            // raised during construction.
            showNoAssigned = !IsExpired && site == null;

            if (site != null)
            {
                // IsOpen is nullable, and any value, true or false, means an answer was given.
                HasAnswer = site.IsOpen.HasValue;
                AnswerButtonText = site.IsOpen.HasValue
                    ? Resources.ModifyMyAnswerButton
                    : Resources.AnswerButton;
            }

            SaturdayDate = DateTimeHelper.GetNextWeekday(DateTime.Today, DayOfWeek.Saturday);
        }

        public string AnswerButtonText
        {
            get => respondButtonText;
            set
            {
                respondButtonText = value;
                NotifyPropertyChanged(nameof(AnswerButtonText));
            }
        }

        public bool HasAnswer
        {
            get => hasAnswer;
            set
            {
                hasAnswer = value;
                NotifyPropertyChanged(nameof(HasAnswer));
            }
        }

        public bool HasSite => Site != null;

        public bool IsExpired
        {
            get => isExpired;
            set
            {
                isExpired = value;
                NotifyPropertyChanged(nameof(IsExpired));
            }
        }

        public DateTime SaturdayDate
        {
            get => saturdayDate;
            set
            {
                saturdayDate = value;
                NotifyPropertyChanged(nameof(SaturdayDate));
            }
        }

        public bool ShowNoAssigned
        {
            get => showNoAssigned;
            set
            {
                showNoAssigned = value;
                NotifyPropertyChanged(nameof(ShowNoAssigned));
            }
        }

        public SiteOpenSaturdayModel Site
        {
            get => site;
            set
            {
                site = value;
                NotifyPropertyChanged(nameof(Site));
            }
        }

        public void RefreshModel()
        {
            if (IsExpired) return;

            // Matches on the current Site's project code. If Site was null, the lookup key is
            // null, so no project matches and Site stays null. SingleOrDefault throws if two
            // projects share the code.
            Site = App.DranoLixApiClient
                .GetAllProjectsFromSurintendant(App.CurrentUser.Username, DateTimeHelper
                    .GetNextWeekday(DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc), DayOfWeek.Saturday))
                .Data.ToList().SingleOrDefault(s => s.ProjectCode.Equals(Site?.ProjectCode));

            // HasSite is computed from Site, but no change notification for it is raised here.
            HasAnswer = Site != null && Site.IsOpen.HasValue;
        }
    }
}
