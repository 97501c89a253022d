/*
 * Xamarin.Forms page that builds its compiled XAML layout, then binds it to a view model made from
 * the worker list it is given.
 */
using Pelberia.Mobile.ViewModels.Profile;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkersRolePage : ContentPage
    {
        public WorkersRolePage(List<WorkerModel> workerList)
        {
            InitializeComponent();

            // The page keeps no reference to the worker list itself.
            BindingContext = new WorkersRoleViewModel(workerList);
        }
    }
}
