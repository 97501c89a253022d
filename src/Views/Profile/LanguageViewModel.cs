/*
 * Offers a fixed list of three languages and marks the one whose code equals the current resource
 * culture name. The list is built once in the constructor and exposed as an array. IsLoading is a
 * notifying flag for the view that nothing here sets.
 */
using System.Collections.Generic;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Views.Profile
{
    public class LanguageViewModel : BaseViewModel
    {
        private bool isLoading;

        public LanguageViewModel()
        {
            List<LanguageModel> languages = new List<LanguageModel>
            {
                new LanguageModel { Name = "Français", Code = "fr-CA", Selected = false },
                new LanguageModel { Name = "English", Code = "en-US", Selected = false },
                new LanguageModel { Name = "Español", Code = "es-ES", Selected = false }
            };

            // The culture name must match one of the three codes exactly, such as "en-US". A
            // culture such as "en-GB" makes Find return null, and this line then throws.
            languages.Find(x => x.Code == Properties.Resources.Culture.Name).Selected = true;

            Languages = languages.ToArray();
        }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        public LanguageModel[] Languages { get; set; }
    }
}
