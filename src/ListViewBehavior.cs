using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Comportement attaché aux listes de commentaires (SfListView) des pages sociales.
    public class ListViewBehavior : Behavior<SfListView>
    {
    }
}
