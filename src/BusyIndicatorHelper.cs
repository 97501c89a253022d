/*
 * Sets IsBusy on the application's main page.
 */
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Indicateur d'occupation de la page affichée.
    public class BusyIndicatorHelper
    {
        public void SetIsBusy(bool isBusy)
        {
            // Does nothing when there is no current application or no main page yet.
            var page = Application.Current?.MainPage;
            if (page != null)
                page.IsBusy = isBusy;
        }
    }
}
