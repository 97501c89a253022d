// Stand-in for Syncfusion.SfRating.XForms: the rating view (the app only names the type).
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public class SfRating : View { }
}
