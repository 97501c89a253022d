/*
 * Wires the view model's role, skill and sector commands to handlers that each open a
 * WorkersRolePage modal for the worker list given as the command parameter, with one shared flag
 * blocking overlapping taps.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkerPage : ContentPage
    {
        public WorkerPage(string projectNumber, DateTime projectDate)
        {
            InitializeComponent();

            var vm = new WorkerViewModel(projectNumber, projectDate);
            vm.WorkersRoleCommand = new Command(RoleClick);
            vm.WorkersSkillCommand = new Command(SkillClick);
            vm.SectorCommand = new Command(SectorClick);
            BindingContext = vm;
        }
        /// <summary>
        /// Shared by all three handlers, so while any push is awaited every further tap is ignored.
        /// </summary>
        private bool isTapped = false;

        private async void RoleClick(object obj)
        {
            if (isTapped)
                return;
            // A parameter that is not a List<WorkerModel> becomes null and is passed to the page
            // as such.
            var workers = obj as List<WorkerModel>;
            isTapped = true;
            await Navigation.PushModalAsync(new WorkersRolePage(workers));
            // Cleared once the push completes, so the next tap can open a page.
            isTapped = false;
        }

        private async void SkillClick(object obj)
        {
            if (isTapped)
                return;
            var workers = obj as List<WorkerModel>;
            isTapped = true;
            await Navigation.PushModalAsync(new WorkersRolePage(workers));
            isTapped = false;
        }
         
        private async void SectorClick(object obj)
        {
            if (isTapped)
                return;
            var workers = obj as List<WorkerModel>;
            isTapped = true;

            await Navigation.PushModalAsync(new WorkersRolePage(workers));
            isTapped = false;
        }

    }
}
