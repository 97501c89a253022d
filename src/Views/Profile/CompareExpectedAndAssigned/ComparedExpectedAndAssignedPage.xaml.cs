/*
 * Builds a compiled XAML page whose bindings resolve against a view model built from the given
 * date and dispatch.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.CompareExpectedAndAssigned
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComparedExpectedAndAssignedPage : ContentPage
    {
        public ComparedExpectedAndAssignedPage(DateTime date, DispatchModel dispatch)
        {
            InitializeComponent();
            
            // Set after InitializeComponent so the XAML elements exist before their bindings
            // attach.
            this.BindingContext = new CompareExpectedAndAssignedViewModel(date, dispatch);
        }
    }
}
