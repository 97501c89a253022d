/*
 * Lists mandatory contents: ItemsSourcesRefresh replaces Contents with the API's list and sets
 * HasData to true only when that list is non-empty.
 */
using Syncfusion.DataSource.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Pelberia.Mobile.ViewModels
{
    public class MandatoryContentViewModel : BaseViewModel
    {
        private List<ContentWithTrainingModel> contents;
        private bool hasData;

        public List<ContentWithTrainingModel> Contents
        {
            get => contents;
            set
            {
                contents = value;
                NotifyPropertyChanged("Contents");
            }
        }

        public bool HasData
        {
            get => hasData;
            set
            {
                hasData = value;
                NotifyPropertyChanged("HasData");
            }
        }
        public void ItemsSourcesRefresh()
        {
            Contents = App.DranoLixApiClient.GetMandatoryContents().Data.ToList();
            HasData = Contents.Count > 0;
        }
    }
}
