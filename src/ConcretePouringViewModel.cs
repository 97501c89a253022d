/*
 * Builds a day-by-day schedule of concrete pourings for a region and a date range, and filters it
 * by project text. ItemSourceRefresh fetches all pourings in the range and groups them into one
 * entry per calendar day. Days with no pourings are kept and marked empty. The result goes into
 * both Models and FilteredModels. Filter builds a narrowed copy from Models, and ClearFilter puts
 * the full list back. SetRangeDates only stores the new bounds, so ItemSourceRefresh must be
 * called afterwards for them to take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Pelberia.Mobile.Helpers;
using System.Runtime.CompilerServices;
using Syncfusion.DataSource.Extensions;

namespace Pelberia.Mobile
{
    public class ConcretePouringViewModel : ViewModels.BaseViewModel
    {
        private int endDateKey;
        private ObservableCollection<Pelberia.Mobile.ConcretePouringInfoModel> filteredModels;
        private ObservableCollection<Pelberia.Mobile.ConcretePouringInfoModel> models;
        private ConcretePouringModel selectedConcretePouring;
        private int startDateKey;
        public ConcretePouringViewModel()
        {
            // The default range runs from today to seven days ahead. Both ends are included, so a
            // refresh yields eight day entries.
            startDateKey = DateTime.Now.ConvertToDateKey();
            endDateKey = DateTime.Now.AddDays(7).ConvertToDateKey();
            // Falls back to the "OTT" region code when the current user has no region.
            FilteredRegion = App.CurrentUser.Region ?? "OTT";
            Regions = new ObservableCollection<Pelberia.Mobile.Models.RegionModel>();
            Regions.Add(new Pelberia.Mobile.Models.RegionModel() { Code = "MTL", Name = "Montréal" });
            Regions.Add(new Pelberia.Mobile.Models.RegionModel() { Code = "OTT", Name = "Ottawa" });
            Regions.Add(new Pelberia.Mobile.Models.RegionModel() { Code = "QUE", Name = "Québec" });
        }

        public ObservableCollection<Pelberia.Mobile.ConcretePouringInfoModel> FilteredModels
        {
            get
            {
                return filteredModels;
            }
            set
            {
                filteredModels = value;

                NotifyPropertyChanged(nameof(FilteredModels));
            }
        }

        public string FilteredRegion { get; set; }
        public ObservableCollection<Pelberia.Mobile.ConcretePouringInfoModel> Models
        {
            get
            {
                return models;
            }
            set
            {
                models = value;

                NotifyPropertyChanged(nameof(Models));
            }
        }

        public ICommand OpenMenuActionCommand { get; set; }
        public ObservableCollection<Pelberia.Mobile.Models.RegionModel> Regions { get; set; }
        public ConcretePouringModel SelectedConcretePouring
        {
            get
            {
                return selectedConcretePouring;
            }
            set
            {
                selectedConcretePouring = value;

                NotifyPropertyChanged(nameof(SelectedConcretePouring));
            }
        }

        public void ClearFilter()
        {
            // Assigns the same collection instance as Models, so both properties point at one list
            // until the next Filter or refresh.
            FilteredModels = Models;
        }

        public void Filter(string filter)
        {
            // Filters shorter than three characters do nothing, so the current FilteredModels
            // stays as it is.
            if (filter.Length >= 3)
            {
                ObservableCollection<Pelberia.Mobile.ConcretePouringInfoModel> newList = new ObservableCollection<Pelberia.Mobile.ConcretePouringInfoModel>();
                Models.ToList().ForEach(delegate (Pelberia.Mobile.ConcretePouringInfoModel byDate)
                {
                    List<Pelberia.Mobile.ConcretePouringModel> lResult = byDate.Models.FindAll(delegate (Pelberia.Mobile.ConcretePouringModel x)
                    {
                        // Only the project name is lowercased before the Contains test; the filter
                        // text and the project number are compared as given.
                        return x.ProjectName.ToLower().Contains(filter) || x.ProjectNumber.Contains(filter);
                    });
                    // Days with no matching pouring are left out, so a filtered list can have
                    // fewer entries than there are days in the range. A new info model is built
                    // for each kept day, so the entries in Models are not changed.
                    if (lResult.Count > 0)
                    {
                        Pelberia.Mobile.ConcretePouringInfoModel concretePouring = new Pelberia.Mobile.ConcretePouringInfoModel();
                        concretePouring.Date = byDate.Date;
                        concretePouring.IsEmpty = byDate.IsEmpty;
                        concretePouring.Models = lResult;
                        newList.Add(concretePouring);
                    }
                });
                FilteredModels = newList;
            }
        }

        public void ItemSourceRefresh()
        {
            List<Pelberia.Mobile.ConcretePouringInfoModel> list = new List<Pelberia.Mobile.ConcretePouringInfoModel>();
            List<Pelberia.Mobile.ConcretePouringModel> concretePouringsModel = App.DranoLixApiClient.GetConcretePouring(startDateKey: startDateKey, endDateKey: endDateKey, region: FilteredRegion).Data.ToList();

            // Walks every day from start to end inclusive. For example, start key for the 1st and
            // end key for the 3rd gives three entries: the 1st, the 2nd and the 3rd.
            for (DateTime date = startDateKey.ConvertFromDateKey(); date <= endDateKey.ConvertFromDateKey(); date = date.AddDays(1))
            {
                Pelberia.Mobile.ConcretePouringInfoModel infoModel = new Pelberia.Mobile.ConcretePouringInfoModel();
                infoModel.Date = date;
                // Groups by converting each pouring's date key and testing it for equality with
                // the loop date, so a pouring lands on the day whose converted key matches.
                infoModel.Models = concretePouringsModel.FindAll(x => x.DateKey.ConvertFromDateKey() == infoModel.Date);
                infoModel.IsEmpty = infoModel.Models.Count == 0;
                list.Add(infoModel);
            }

            // Each ToObservableCollection call creates its own collection, so Models and
            // FilteredModels are separate lists that share the same day objects.
            Models = list.ToObservableCollection();
            FilteredModels = list.ToObservableCollection();
        }

        public void SetRangeDates(int startDateKey, int endDateKey)
        {
            // Only stores the bounds; no data is reloaded here.
            this.startDateKey = startDateKey;
            this.endDateKey = endDateKey;
        }
    }
}
