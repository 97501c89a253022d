/*
 * Holds the comparison rows for one project and one date, for display. The constructor stores the
 * date first and then loads, because the load turns SelectedDate into the date key it sends. The
 * load also copies the project code and name from the dispatch model. It sets HasData from the
 * returned rows.
 */
using System;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile
{
    public class CompareExpectedAndAssignedViewModel : BaseViewModel
    {
        public CompareExpectedAndAssignedViewModel(DateTime date, DispatchModel dispatchModel)
        {
            SelectedDate = date;
            LoadCompareExpectedAndAssigned(dispatchModel);
        }
        public CompareExpectedAndAssignedModel[] CompareList { get; set; }
        public string CurrentProjectCode { get; set; }
        public string CurrentProjectName { get; set; }
        public bool HasData { get; set; }
        public DateTime SelectedDate { get; set; }

        public void LoadCompareExpectedAndAssigned(DispatchModel dispatchModel)
        {
            CurrentProjectCode = dispatchModel.ProjectNumber;
            CurrentProjectName = dispatchModel.ProjectName;

            var res = App.DranoLixApiClient.CompareExpectedAndAssigned(SelectedDate.ConvertToDateKey(), CurrentProjectCode);

            CompareList = res.Data;
            // HasData is false both when the API gives no array (null) and when it gives an empty
            // one.
            HasData = CompareList != null && CompareList.Length > 0;
        }
    }
}
