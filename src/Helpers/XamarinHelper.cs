using Xamarin.Forms;

namespace Pelberia.Mobile.Helpers
{
    public static class XamarinHelper
    {
        // Remonte l'arbre des éléments jusqu'à la page qui contient l'élément.
        public static Page FindParentPage(Element element)
        {
            // Returns the element itself if it is a Page, or null if no ancestor is one.
            while (element != null && !(element is Page))
            {
                element = element.Parent;
            }

            return element as Page;
        }
    }
}
