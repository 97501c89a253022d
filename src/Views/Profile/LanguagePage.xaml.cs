/*
 * Lets the user pick an app language from a Syncfusion list. Tapping an entry that is not already
 * selected asks for confirmation. On yes, the code is stored in and saved with the global options,
 * set as the resource culture, and the main page is replaced with a new root page.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace Pelberia.Mobile.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LanguagePage : ContentPage
	{
		private readonly LanguageViewModel viewModel = new LanguageViewModel();
		private bool isTapped = false;
		public LanguagePage()
		{
			InitializeComponent();

			BindingContext = viewModel;
			lstLanguages.ItemTapped += ListView_ItemTapped;
		}

		private async void ChangeLanguage(string code)
        {
            bool answer = await DisplayAlert(Properties.Resources.Warning, Properties.Resources.AreYouSureToChangeLanguage, Properties.Resources.Yes, Properties.Resources.No);
            if (answer == true)
            {
                // The culture is built before the options are saved, so a code that CultureInfo
                // rejects throws before anything is stored.
                var currentCultureInfo = new CultureInfo(code);
                App.GlobalOptions.UserLanguage = code;
                App.SaveGlobalOptions();
                Properties.Resources.Culture = currentCultureInfo;
                Application.Current.MainPage = new NavigationPage(new FramePage(true));
            }
        }

		void ListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            // Tapping the language already marked Selected does nothing.
            if(e.ItemData is LanguageModel language && !language.Selected) ChangeLanguage(language.Code);
            isTapped = false;
        }
	}
}
