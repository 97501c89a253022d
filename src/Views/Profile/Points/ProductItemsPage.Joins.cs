/*
 * Adds to ProductItemsPage its cart popup, activity indicator and list view fields, and gives the
 * page's template loaders the owning page as root plus the parent values.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile.Points
{
    public partial class ProductItemsPage
    {
        private SfPopupLayout cartPopup;
        private ActivityIndicator ActivityIndicator;
        private SfListView elementListView;

        partial class ProductItemTemplate
        {
            internal ProductItemsPage root;
            internal object[] parentValues;
        }

        private sealed class CartPopupContentTemplate
        {
            internal ProductItemsPage root;
            internal object[] parentValues;

            /// <summary>
            /// Builds new content on each call from the template that root returns, so root must be
            /// set before the popup asks for content.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateCartTemplate().CreateContent();
        }
    }
}
