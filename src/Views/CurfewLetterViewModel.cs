/*
 * Fetches the curfew letter once at construction and exposes it as a full HTML page.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Views
{
    public class CurfewLetterViewModel : BaseViewModel
    {
        public CurfewLetterViewModel()
        {
            string curfewLetter = App.DranoLixApiClient.GetCurfewLetter().Data.CurfewLetter;
            // Null or empty text becomes the N/A page, at the default size.
            if (string.IsNullOrEmpty(curfewLetter))
            {
                CurfewLetter = HtmlHelper.NotAvailable();
            }
            else
            {
                CurfewLetter = HtmlHelper.CompleteHtml(curfewLetter, 12);
            }
        }

        public string CurfewLetter { get; set; }
    }
}
