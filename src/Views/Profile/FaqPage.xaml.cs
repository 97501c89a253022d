/*
 * Shows FAQ categories in a list bound to a FaqViewModel, and opens a modal page with a category's
 * questions when it is tapped, while a flag stops a second push during one in progress.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqPage : ContentPage
    {
        #region Constructor
        public FaqPage()
        {
            // Must run before the handler is attached, since it creates the named lstCategories
            // element.
            InitializeComponent();

            //get all data
            BindingContext = new FaqViewModel();

            // lstCategories tap event
            lstCategories.ItemTapped += ListView_ItemTapped;
        }
        #endregion

        #region ListView_ItemTapped
        private void ListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // get which item is tapped
            var clickedOn = e.ItemData as FaqCategoryModel;
            // Taps on items that are not FaqCategoryModel are ignored.
            if (clickedOn != null)
            {
                // navigates to the subListView which has all the questions and answers for each category 
                NavigateToSubFaq(clickedOn);
            }
        }
        #endregion

        #region NavigateToSubFaq
        bool isTapped;
        async void NavigateToSubFaq(FaqCategoryModel faqCategory)
        {
            // A fast double tap would otherwise push two modal pages.
            if (isTapped)
            {
                return;
            }
            isTapped = true;
            await Navigation.PushModalAsync(new FaqSubPage(faqCategory), true);
            // Cleared only after the modal push completes, so later taps work again.
            isTapped = false;
        }
        #endregion
    }
}
