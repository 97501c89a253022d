/*
 * Shows one FAQ category through a FaqSubViewModel and passes a tapped label's text to
 * LinkHelper.LinkClicked, ignoring taps that arrive while one is being handled.
 */
using System;
using Pelberia.Mobile.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqSubPage : ContentPage
    {
        /// <summary>
        /// Set while LinkClicked runs and cleared once it returns.
        /// </summary>
        bool isTapped = false;

        public FaqSubPage(FaqCategoryModel faqCategory)
        {
            InitializeComponent ();

            BindingContext = new FaqSubViewModel(faqCategory);
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            // The cast requires this handler to be attached only to Label elements.
            LinkHelper.LinkClicked(((Label)sender).Text);

            isTapped = false;

        }
    }
}
