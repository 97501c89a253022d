/*
 * Holds the state of a page where the user confirms hours worked on a chosen date.
 * ItemSourceRefresh asks the API for the worked-hours entries of that date and switches the page
 * between three states. Several entries show a list with a back option, a single entry is selected
 * directly, and no entries give a no-data state. The visibility flags, the remaining-characters
 * text and the commands are properties set and read from outside, and each flag raises a change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Pelberia.Mobile.Models.HoursWorkConfirmation;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Views.Profile.Calendar;

namespace Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation
{
    public class HoursWorkedConfirmationViewModel : BaseViewModel, ICalendarViewModel
    {
        /// <summary>
        /// Exposed read-only through MaxCharacters; CharactersLeft is a separate string that
        /// callers set themselves.
        /// </summary>
        private const int MAX_CHARACTERS = 150;

        private string charactersLeft;
        private bool checkedGoodVisible;
        private bool checkedNeutralVisible;

        private bool checkedSadVisible;
        private bool hasData;
        private List<HoursWorkedModel> projects;
        private HoursWorkedModel selectedProject;
        private bool sendEnabled;
        private bool showBack;
        private bool showList;

        /// <summary>
        /// Project is stored as given and is separate from SelectedProject, which ItemSourceRefresh
        /// fills through LoadHoursWorkedConfirmation.
        /// </summary>
        public HoursWorkedConfirmationViewModel(HoursWorkedModel project, DateTime choosenDate)
        {
            Project = project;
            ChoosenDate = choosenDate;
        }

        public CalendarPage CalendarPage { get; set; }
        public string CharactersLeft
        {
            get
            {
                return charactersLeft;
            }
            set
            {
                charactersLeft = value;
                NotifyPropertyChanged("CharactersLeft");
            }
        }
        public bool CheckedGoodVisible
        {
            get
            {
                return checkedGoodVisible;
            }
            set
            {
                checkedGoodVisible = value;
                NotifyPropertyChanged("CheckedGoodVisible");
            }
        }
        public bool CheckedNeutralVisible
        {
            get
            {
                return checkedNeutralVisible;
            }
            set
            {
                checkedNeutralVisible = value;
                NotifyPropertyChanged("CheckedNeutralVisible");
            }
        }
        public bool CheckedSadVisible
        {
            get
            {
                return checkedSadVisible;
            }
            set
            {
                checkedSadVisible = value;
                NotifyPropertyChanged("CheckedSadVisible");
            }
        }

        /// <summary>
        /// Its time part is dropped when ItemSourceRefresh builds the request, so only the calendar
        /// day is sent.
        /// </summary>
        public DateTime ChoosenDate { get; set; }
        public ICommand GoodCommand { get; set; }
        public bool HasData
        {
            get
            {
                return hasData;
            }
            set
            {
                hasData = value;
                NotifyPropertyChanged("HasData");
            }
        }

        public int MaxCharacters
        {
            get
            {
                return MAX_CHARACTERS;
            }
        }
        public ICommand NeutralCommand { get; set; }
        public HoursWorkedModel Project { get; set; }
        /// <summary>
        /// Each refresh replaces the whole list rather than editing it, and the setter raises the
        /// notification.
        /// </summary>
        public List<HoursWorkedModel> Projects
        {
            get
            {
                return projects;
            }
            set
            {
                projects = value;
                NotifyPropertyChanged("Projects");
            }
        }
        public ICommand SadCommand { get; set; }
        public HoursWorkedModel SelectedProject
        {
            get
            {
                return selectedProject;
            }
            set
            {
                selectedProject = value;
                NotifyPropertyChanged("SelectedProject");
            }
        }
        public bool SendEnabled
        {
            get
            {
                return sendEnabled;
            }
            set
            {
                sendEnabled = value;
                NotifyPropertyChanged("SendEnabled");
            }
        }
        public bool ShowBack
        {
            get
            {
                return showBack;
            }
            set
            {
                showBack = value;
                NotifyPropertyChanged("ShowBack");
            }
        }
        public bool ShowList
        {
            get
            {
                return showList;
            }
            set
            {
                showList = value;
                NotifyPropertyChanged("ShowList");
            }
        }

        /// <summary>
        /// Calls the API synchronously. ShowBack is cleared first, so it ends true only in the
        /// several-entries case. Two entries set ShowList, HasData and ShowBack true. One entry is
        /// selected and the list is hidden. No entries set only HasData false, leaving ShowList and
        /// SelectedProject as they were.
        /// </summary>
        public void ItemSourceRefresh()
        {
            FilterRequest request = new FilterRequest { DateChoose = ChoosenDate.Date };

            Projects = App.DranoLixApiClient.GetHoursWorkedFromDate(request).Data.ToList();
            ShowBack = false;
            if (Projects.Count > 1)
            {
                ShowList = true;
                HasData = true;
                ShowBack = true;
            }
            else if (Projects.Count == 1)
            {
                LoadHoursWorkedConfirmation(Projects[0]);
                HasData = true;
            }
            else
            {
                HasData = false;
            }
        }
        /// <summary>
        /// Hides the list but leaves ShowBack unchanged, so when called after a several-entries
        /// refresh, the back option stays shown.
        /// </summary>
        public void LoadHoursWorkedConfirmation(HoursWorkedModel project)
        {
            SelectedProject = project;
            ShowList = false;
        }

        public void ReduceAlertCount()
        {
        }
    }
}
