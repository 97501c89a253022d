/*
 * Holds the persons in charge for a project and date, fetched synchronously from the API client
 * when the view model is built, plus a bindable current phone number and settable commands for
 * calls, SMS and a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Views
{
    public class PersonInChargeViewModel : BaseViewModel
    {
        private string currentPhoneNumber;

        public PersonInChargeViewModel(string projectNumber, DateTime projectDate)
        {
            PersonInCharges = App.DranoLixApiClient.GetPersonInChargeList(projectNumber, projectDate).Data.ToList();
        }

        public string CurrentPhoneNumber { get => currentPhoneNumber; set => SetProperty(ref currentPhoneNumber, value); }
        public List<WorkerModel> PersonInCharges { get; set; }
        public ICommand PhoneCallCommand { get; set; }
        public ICommand OpenPopupCommand { get; set; }
        public ICommand SmsCallCommand { get; set; }
    }
}
