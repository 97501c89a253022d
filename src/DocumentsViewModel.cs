/*
 * Loads the document locations from the API when constructed. Once a location is selected,
 * LoadDocuments fetches that location's documents into Documents. The category and subcategory
 * filter lists and selections are only stored and notified here; no code in this class fills them.
 */
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DocumentsViewModel : BaseViewModel
    {
        private SharePointDocumentModel[] documents;
        private List<SharePointCategoryModel> filterCategoriesList;
        private List<SharePointSubCategoryModel> filterSubCategoriesList;
        private bool isLocationVisible;
        private SharePointCategoryModel selectedCategory;
        private SharePointLocationModel selectedLocation;
        private SharePointSubCategoryModel selectedSubCategory;

        public DocumentsViewModel()
        {
            // The API result is read synchronously through Data during construction, so the
            // locations exist before the view binds.
            Locations = App.DranoLixApiClient.GetSharePointLocations().Data.ToList();
            IsLocationVisible = true;
        }

        public SharePointDocumentModel[] Documents
        {
            get => documents;
            set
            {
                documents = value;
                NotifyPropertyChanged(nameof(Documents));
            }
        }

        public List<SharePointCategoryModel> FilterCategoriesList
        {
            get => filterCategoriesList;
            set
            {
                filterCategoriesList = value;
                NotifyPropertyChanged(nameof(FilterCategoriesList));
            }
        }

        public List<SharePointSubCategoryModel> FilterSubCategoriesList
        {
            get => filterSubCategoriesList;
            set
            {
                filterSubCategoriesList = value;
                NotifyPropertyChanged(nameof(FilterSubCategoriesList));
            }
        }

        public bool IsLocationVisible
        {
            get => isLocationVisible;
            set
            {
                isLocationVisible = value;
                NotifyPropertyChanged(nameof(IsLocationVisible));
            }
        }

        /// <summary>
        /// Unlike the other properties this one raises no change notification, so reassigning it
        /// later does not update the view.
        /// </summary>
        public List<SharePointLocationModel> Locations { get; set; }

        public SharePointCategoryModel SelectedCategory
        {
            get => selectedCategory;
            set
            {
                selectedCategory = value;
                NotifyPropertyChanged(nameof(SelectedCategory));
            }
        }

        public SharePointLocationModel SelectedLocation
        {
            get => selectedLocation;
            set
            {
                selectedLocation = value;
                NotifyPropertyChanged(nameof(SelectedLocation));
            }
        }

        public SharePointSubCategoryModel SelectedSubCategory
        {
            get => selectedSubCategory;
            set
            {
                selectedSubCategory = value;
                NotifyPropertyChanged(nameof(SelectedSubCategory));
            }
        }

        /// <summary>
        /// Requires SelectedLocation to be set, since its Id keys the request; the whole array is
        /// replaced and one notification is raised.
        /// </summary>
        public void LoadDocuments() => Documents = App.DranoLixApiClient.GetSharePointDocuments(SelectedLocation.Id).Data;
    }
}
