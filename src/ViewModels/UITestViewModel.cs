/*
 * Declares an empty view model; any behavior comes from BaseViewModel.
 */
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile.ViewModels
{
    public class UITestViewModel : BaseViewModel
    {
        public UITestViewModel()
        {

        }
    }
}
