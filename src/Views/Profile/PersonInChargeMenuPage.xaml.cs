/*
 * Sets up a person-in-charge menu page. The constructor wires three view-model commands to tap
 * handlers, binds the view model, and shows or hides two menu entries from the current user's
 * flags. All three handlers share one isTapped flag, so a tap on any entry is ignored while
 * another is still navigating. The hours-approval and Saturday site-open handlers query the API
 * client first and choose a page by how many projects come back.
 */
using System;
using System.Linq;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using DayOfWeek = System.DayOfWeek;
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonInChargeMenuPage : ContentPage
    {
        private readonly PersonInChargeMenuViewModel viewModel = new PersonInChargeMenuViewModel();
        /// <summary>
        /// Shared busy flag across all handlers, cleared only after the awaited navigation call
        /// returns.
        /// </summary>
        private bool isTapped = false;

        public PersonInChargeMenuPage()
        {
            InitializeComponent();

            // Commands are assigned before BindingContext is set, so the bindings pick them up on
            // first binding.
            viewModel.SiteOpenSaturdayCommand = new Command(ShowSiteOpenSaturdayTapped);
            viewModel.HoursWorkedApprobationCommand = new Command(HoursWorkedApprobationTapped);
            viewModel.ConcretePouringPlanningCommand = new Command(ConcretePouringPlanningTapped);

            BindingContext = viewModel;
            // Visible only when both the view-model setting and the user's approval right are
            // true.
            HoursWorkedApprobationLayout.IsVisible = viewModel.IsApprobationSolvafenActive && App.CurrentUser.CanApproveHoursWorked;
            concretePouringPlanningLayout.IsVisible = App.CurrentUser.EmployeeRoleId != null || App.CurrentUser.ForceConcretePouring || App.CurrentUser.ForceAssistantSurintendant || App.CurrentUser.ForceSuperintendant || App.CurrentUser.ForceSurintendant;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Re-checks the approval alert each time the page appears, and only for users who can
            // approve hours.
            if (App.CurrentUser.CanApproveHoursWorked)
            {
                viewModel.SetHasApprobationAlert();
            }
        }

        private async void ConcretePouringPlanningTapped(object obj)
        {
            if (isTapped)
                return;

            isTapped = true;

            await Navigation.PushModalAsync(new ConcretePouring.ConcretePouringPage());

            isTapped = false;
        }

        private async void HoursWorkedApprobationTapped(object obj)
        {
            if (isTapped)
                return;

            isTapped = true;

            var projects = App.DranoLixApiClient.GetHoursWorkedApprobationProjects().Data;

            // With zero projects an alert is shown. With exactly one, the approval page opens
            // directly. With two or more, a chooser page receives the whole array.
            if (projects.Length == 0)
            {
                await DisplayAlert(string.Empty, Properties.Resources.NoHoursToApproveAtThisTime, Properties.Resources.Ok);
            }
            else if (projects.Length == 1)
            {
                await Navigation.PushModalAsync(
                    new HoursWorkedApprobation.HoursWorkedApprobationPage(projects[0].Id, projects[0].WorkOrder));
            }
            else
            {
                await Navigation.PushModalAsync(
                    new HoursWorkedApprobation.HoursWorkedApprobationProjectChooserPage(projects));

            }

            isTapped = false;
        }

        private async void ShowSiteOpenSaturdayTapped(object obj)
        {
            if (isTapped)
                return;

            isTapped = true;

            // On Saturday or Sunday no project lookup is done, and the status page opens with a
            // null project and true.
            if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday ||
                DateTime.Today.DayOfWeek == DayOfWeek.Sunday)
            {
                await Navigation.PushModalAsync(new SiteOpen.StatusSiteOpenSaturdayPage(null, true));
            }
            else
            {
                // Projects are requested for the current user and the date GetNextWeekday returns
                // for Saturday, with today marked as UTC first.
                var projectsattendances = App.DranoLixApiClient.GetAllProjectsFromSurintendant(App.CurrentUser.Username, DateTimeHelper.GetNextWeekday(DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc), DayOfWeek.Saturday));
                var projects = projectsattendances.Data.ToList();

                if (projects.Count > 1)
                {
                    await Navigation.PushModalAsync(new SiteOpen.SiteListPage(projects));
                }
                else
                {
                    // Covers zero or one project: passes the single project, or null when the list
                    // is empty, with false.
                    await Navigation.PushModalAsync(new SiteOpen.StatusSiteOpenSaturdayPage(
                        projects.Count == 1 ? projects[0] : null, false));
                }
            }

            isTapped = false;
        }
    }
}
