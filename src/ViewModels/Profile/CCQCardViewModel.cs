/*
 * Card view model for the CCQ card type that hides the back side and shows an expiration date.
 */
namespace Pelberia.Mobile.ViewModels.Profile
{
    public class CCQCardViewModel : CardViewModel
    {
        public CCQCardViewModel() : base(CardTypeEnum.CCQ)
        {
            ShowBackCard = false;
            ShowExpirationDate = true;
        }
    }
}
