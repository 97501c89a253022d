using System;
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Controls.Profile.AvailabilitySaturday;
using Pelberia.Mobile.Controls.Profile.Schedule;
using Pelberia.Mobile.Controls.Profile.Timesheet;
using Pelberia.Mobile.Controls.Workers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation;
using Pelberia.Mobile.ViewModels.Profile.Timesheet;
using Pelberia.Mobile.Views;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Profile.HoursWorkedApprobation;
using Pelberia.Mobile.Views.Profile.Calendar;
using Pelberia.Mobile.Views.Profile.Schedule;
using Pelberia.Mobile.Views.Punch;
using Pelberia.Server;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xunit;
using static Pelberia.Mobile.Tests.AppHost;

namespace Pelberia.Mobile.Tests
{
    // Domaine time : pointage, horaire, heures, disponibilités, coulées, du démarrage de l'App jusqu'au serveur.
    public partial class TimeTests
    {
        /// <summary>
        /// Read from the server on each access, so asserts see the latest stored rows.
        /// </summary>
        private static TimeData Time => AppHost.Server.Area<TimeData>("time");

        [Fact]
        public void Punch_in_and_out_on_a_chosen_project_then_the_info_after_punch_out_is_saved_and_updated()
        {
            var frame = (FramePage)AppHost.LogIn();
            frame.Tap("6");
            var punch = Tree(frame).OfType<PunchView>().Single();
            Assert.True(punch.IsVisible);
            // Deux projets aujourd'hui : l'ouvrier en choisit un avant d'entrer.
            var project = Tree(punch).OfType<Label>().First(l => l.Text == "Choisir un projet");
            TapOn(project);
            TapOn(Tree(Popup(punch, "projectPopup")).OfType<View>().First(v => v.BindingContext is SolvafenProjectInfosModel p && p.SolvafenId == 9002 && v.GestureRecognizers.Count > 0));
            Assert.Equal("P-1002 - École des Pins", project.Text);

            TapOn(Tree(punch).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PunchInTapped"))));
            // The first punch-in opens the privacy policy; it only goes through once that is
            // accepted.
            punch.Named<SfPopupLayout>("privacyPolicyPopup").PopupView.SendAcceptClicked();
            var slot = Time.Punches.Single(p => p.Username == "00123" && p.Date == DateTime.Today);
            // An open punch has no End until punch-out.
            Assert.Equal((9002, (int?)null), (slot.SolvafenId.Value, slot.End));

            TapOn(Tree(punch).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PunchOutTapped"))));
            Assert.NotNull(slot.End);
            var questions = punch.Named<SfPopupLayout>("questionsPopup");
            Assert.True(questions.IsOpen);
            // One break and lunch taken, as checked on the stored info below.
            Popup(punch, "questionsPopup").Tap("1");
            Popup(punch, "questionsPopup").Tap("True");
            Tree(Popup(punch, "questionsPopup")).OfType<Button>().First(b => b.Text == "Enregistrer").SendClicked();
            var info = Time.Infos.Single(i => i.SolvafenId == 9002);
            Assert.Equal((1, true), (info.BreakTakenCount.Value, info.LunchTaken.Value));
            Assert.False(questions.IsOpen);

            // La plage de la journée montre ses infos; on les rouvre et change la pause.
            TapOn(Tree(punch.Named<Syncfusion.ListView.XForms.SfListView>("timeSlotsListView")).OfType<View>()
                .First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => Equals(g.CommandParameter, 9002))));
            Assert.True(questions.IsOpen);
            Popup(punch, "questionsPopup").Tap("2");
            Tree(Popup(punch, "questionsPopup")).OfType<Button>().First(b => b.Text == "Enregistrer").SendClicked();
            Assert.Equal(2, Time.Infos.Single(i => i.SolvafenId == 9002).BreakTakenCount);
            Assert.True(Time.Lines.Single(l => l.Id == 9002).PmBreak);
        }

        [Fact]
        public void Punch_view_shows_the_hours_of_the_chosen_week_from_the_closed_punches()
        {
            var frame = (FramePage)AppHost.LogIn();
            frame.Tap("6");
            var punch = Tree(frame).OfType<PunchView>().Single();
            // La semaine d'hier, choisie dans la liste des semaines.
            TapOn(Tree(punch).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "WeekTapGestureRecognizer_OnTapped"))));
            var picker = punch.Named<SfPicker>("weekPicker");
            // Sunday of yesterday's week. On a Sunday, yesterday is Saturday (6), so the pick is
            // the Sunday six days before it, the previous week. On a Wednesday, it is this week's
            // Sunday.
            var sunday = DateTime.Today.AddDays(-1).AddDays(-(int)DateTime.Today.AddDays(-1).DayOfWeek);
            picker.SelectedItem = ((PunchViewModel)punch.BindingContext).Weeks.Single(w => w.SundayDate.Date == sunday);
            picker.SendOkButtonClicked();
            var days = Tree(punch.Named<StackLayout>("weekLayout")).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("08:30", days);
            // One child per day of the week.
            Assert.Equal(7, punch.Named<StackLayout>("weekLayout").Children.Count);
        }

        [Fact]
        public void Calendar_shows_the_week_from_the_schedule_and_viewing_a_dispatch_drops_the_not_viewed_count()
        {
            var frame = (FramePage)AppHost.LogIn();
            var calendar = OpenCalendar(frame);
            Assert.Equal(3, App.ViewModel.NbDispatchNotRead);
            var week = (CalendarViewModel)calendar.BindingContext;
            Assert.Equal(CalendarTypeEnum.Schedule, week.CurrentMenu.Type);
            var today = new[] { week.Sunday, week.Monday, week.Tuesday, week.Wednesday, week.Thursday, week.Friday, week.Saturday }.Single(d => d.Date == DateTime.Today);
            // Today is selected on opening and holds dispatches not yet viewed.
            Assert.True(today.HasDataNotView && today.IsSelected);

            var schedule = Tree(calendar).OfType<ScheduleView>().Single();
            var list = schedule.Named<SfListView>("dispatchListView");
            Assert.True(list.IsVisible);
            list.SendItemTapped(list.ItemsSource.Cast<DispatchModel>().Single(d => d.ProjectNumber == "P-1001"));
            Assert.Contains(Tree(schedule).OfType<Label>(), l => l.IsVisible && l.Text == "Tour Saint-Laurent");
            // Viewing a dispatch adds the user to its ViewedBy and lowers the unread count by one.
            Assert.Contains("00123", Time.Dispatches.Single(d => d.Id == 7001).ViewedBy);
            Assert.Equal(2, App.ViewModel.NbDispatchNotRead);
            // CalendarAlertCount also counts Saturday availabilities; without them, 2 unread
            // dispatches remain.
            Assert.Equal(2, week.CalendarAlertCount - App.ViewModel.NbAvailabilitySaturday);
            list.SendItemTapped(list.ItemsSource.Cast<DispatchModel>().Single(d => d.ProjectNumber == "P-1002"));
            Assert.Contains("00123", Time.Dispatches.Single(d => d.Id == 7002).ViewedBy);
            Assert.Equal(1, App.ViewModel.NbDispatchNotRead);

            // L'adresse du chantier ouvre la carte.
            TapOn(Tree(schedule).OfType<Label>().First(l => l.Text == "45 rue des Pins, Laval"));
            Assert.Equal("http://maps.google.com/?daddr=45 rue des Pins, Laval", Xamarin.Essentials.Launcher.Opened.Last());
        }

        [Fact]
        public void Foreman_sends_the_work_order_by_email_sees_its_workers_with_an_absence_and_compares_expected_with_assigned()
        {
            var frame = (FramePage)AppHost.LogIn("00124", "Contremaitre1");
            var calendar = OpenCalendar(frame);
            var schedule = Tree(calendar).OfType<ScheduleView>().Single();
            var list = schedule.Named<SfListView>("dispatchListView");
            list.SendItemTapped(list.ItemsSource.Cast<DispatchModel>().Single(d => d.ProjectNumber == "P-1001"));

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "TapGestureRecognizer_OnTapped"))));
            // Last takes the latest match in tree order; Tree yields a parent before its children.
            TapOn(Tree(Popup(schedule, "contextMenuPopup")).OfType<View>().Last(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "SendWorkOrderByEmail"))));
            // The email goes out in the background, so the test waits for the success alert.
            Wait(() => Page.Alerts.Any(a => a.Title == "Succès"));
            Assert.Contains("work-order BT-7001 to julie.tremblay@example.com", AppHost.Server.Outbox);

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "TapGestureRecognizer_OnTapped"))));
            TapOn(Tree(Popup(schedule, "contextMenuPopup")).OfType<View>().Last(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "WriteMessageClicked"))));
            var write = Application.Current.Shown();
            write.Named<Entry>("txtTitle").Text = "Coffrage demain";
            write.Named<Editor>("txtEditor").Text = "Apportez vos harnais.";
            write.Named<SfButton>("btnSend").SendClicked();
            Assert.Equal("Message envoyé", Page.Alerts.Last().Title);
            var sent = AppHost.Server.Area<Pelberia.Server.NewsData>("news").Messages.Last();
            // The recipients are the two workers of the work order.
            Assert.Equal(new[] { "00123", "00127" }, sent.Recipients.Select(r => r.Username));
            // Sending closes the write page.
            Assert.NotSame(write, Application.Current.Shown());

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "Worker_OnTapped"))));
            var workers = Assert.IsType<WorkerPage>(Application.Current.Shown());
            Assert.Equal(new[] { "Coffrage de murs", "Lecture de plans" }, ((WorkerViewModel)workers.BindingContext).Skills.Keys);
            var workersList = Tree(workers).OfType<WorkersList>().First();
            Assert.Equal(new[] { "Marc Roy", "Paul Bouchard" }, workersList.Workers.Select(w => w.CompleteName));
            var paul = workersList.Workers[1];
            Tree(workersList).OfType<Button>().First(b => b.Command == workersList.AbsenceCommand && b.CommandParameter == paul).SendClicked();
            var absence = Tree(workersList).OfType<SfPopupLayout>().Single(p => p.IsOpen).PopupView.ContentView;
            // Paul's absence began yesterday.
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), absence.FindByName<Label>("lblStartDateValue").Text);
            Assert.Equal("Maladie", absence.FindByName<Label>("lblReasonAbsence").Text);

            // La dernière affectation d'un ouvrier ouvre son bon de travail.
            Tree(workersList).OfType<Button>().First(b => b.Command == workersList.LastAssignationCommand && b.CommandParameter == workersList.Workers[0]).SendClicked();
            var last = (ScheduleViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal(("BT-7001", "Tour Saint-Laurent"), (last.Dispatch.DispatchNumber, last.Dispatch.ProjectName));

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PersonInCharge_OnTapped"))));
            var inChargePage = Application.Current.Shown();
            var inCharge = (PersonInChargeViewModel)inChargePage.BindingContext;
            Assert.Equal("Julie Tremblay", inCharge.PersonInCharges.Single().CompleteName);
            TapOn(Tree(inChargePage).OfType<Label>().First(l => l.Text == "5145550124"));
            Assert.Equal("5145550124", Tree(Popup(inChargePage, "callPopup")).OfType<Label>().First().Text);

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "Compare_OnTapped"))));
            var compare = (CompareExpectedAndAssignedViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal(new[] { "Charpentier 2/1", "Manœuvre 1/1" }, compare.CompareList.Select(c => $"{c.ConstructionRoleName} {c.ExpectedCount}/{c.AssignedCount}"));
        }

        [Fact]
        public void Superintendent_sees_the_work_orders_of_his_sites_without_marking_them_viewed()
        {
            var calendar = OpenCalendar((FramePage)AppHost.LogIn("00125", "Surintendant1"));
            var week = (CalendarViewModel)calendar.BindingContext;
            var days = new[] { week.Sunday, week.Monday, week.Tuesday, week.Wednesday, week.Thursday, week.Friday, week.Saturday };
            Assert.True(days.Single(d => d.Date == DateTime.Today).HasData);
            var list = Tree(calendar).OfType<ScheduleView>().Single().Named<SfListView>("dispatchListView");
            Assert.Equal(new[] { "P-1001", "P-1002" }, list.ItemsSource.Cast<DispatchModel>().Select(d => d.ProjectNumber));
            list.SendItemTapped(list.ItemsSource.Cast<DispatchModel>().First());
            // A superintendent viewing a dispatch does not add himself to ViewedBy.
            Assert.DoesNotContain("00125", Time.Dispatches.Single(d => d.Id == 7001).ViewedBy);
        }

        [Fact]
        public void Saturday_availability_is_answered_and_the_answer_is_shown_again()
        {
            var frame = (FramePage)AppHost.LogIn();
            var calendar = OpenCalendar(frame);
            // One Saturday is waiting for an answer.
            Assert.Equal(1, App.ViewModel.NbAvailabilitySaturday);
            var week = (CalendarViewModel)calendar.BindingContext;
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.AvailabilitySaturday);
            var view = Tree(calendar).OfType<AvailabilitySaturdayView>().Single();
            Tree(view).OfType<Syncfusion.XForms.Buttons.SfButton>().Single(b => b.Text == "Oui").SendClicked();
            Assert.Equal("Succès", Page.Alerts.Last().Title);
            Assert.True(Time.SaturdayAnswers.Single(a => a.Username == "00123").Available);

            // Switching to another menu and back reloads the view, so the answer shown comes from
            // the server.
            week.ChangeCalendarContext(week.Menus.Single(m => m.Type == CalendarTypeEnum.Schedule));
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.AvailabilitySaturday);
            view = Tree(calendar).OfType<AvailabilitySaturdayView>().Single();
            Assert.Contains(Tree(view).OfType<Label>().SelectMany(l => l.FormattedText?.Spans.Select(x => x.Text) ?? Enumerable.Empty<string>()), t => t == "Oui");
        }

        [Fact]
        public void Profile_shows_the_absence_of_today_with_its_dates_and_reason()
        {
            var frame = (FramePage)AppHost.LogIn("00124", "Contremaitre1");
            frame.Tap("1");
            var profile = Tree(frame).OfType<Views.Profile.ProfileView>().Single();
            var model = (ProfileTestViewModel)profile.BindingContext;
            Assert.True(model.AbsenceVisible);
            profile.Tap(g => g.Command != null && g.Command == model.AbsenceCommand);
            var texts = Tree(Popup(profile, "absencePopup")).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains(DateTime.Today.ToString("yyyy-MM-dd"), texts);
            Assert.Contains(DateTime.Today.AddDays(2).ToString("yyyy-MM-dd"), texts);
            Assert.Contains("Formation SST", texts);
        }

        /// <summary>
        /// Tab 1 is the profile; the calendar is opened from its command.
        /// </summary>
        private static CalendarPage OpenCalendar(FramePage frame)
        {
            frame.Tap("1");
            var profile = Tree(frame).OfType<Views.Profile.ProfileView>().Single();
            profile.Tap(g => g.Command != null && g.Command == ((ProfileTestViewModel)profile.BindingContext).CalendarMenuCommand);
            return Assert.IsType<CalendarPage>(Application.Current.Shown());
        }

        // Attend ce qu'une tâche de fond de la page finit (l'arbre peut changer pendant qu'on le lit : on relit).
        private static void Wait(Func<bool> done)
        {
            // A background task can change a collection while the tree is enumerated; that
            // InvalidOperationException counts as not done yet, and the check runs again.
            bool Done()
            {
                try
                {
                    return done();
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }

            // At most 100 tries 50 ms apart, about 5 s.
            for (int i = 0; i < 100 && !Done(); i++)
            {
                System.Threading.Thread.Sleep(50);
            }

            // A last check after the loop, so a timeout fails here instead of going on silently.
            Assert.True(Done());
        }

        // La vue construite d'un popup ouvert.
        private static View Popup(Element root, string name) => root.Named<SfPopupLayout>(name).PopupView.ContentView;

        // Tout l'arbre sous un élément : enfants, contenus, vues de gabarits et de popups ouverts.
        private static IEnumerable<Element> Tree(Element element)
        {
            // Pre-order: an element comes before its descendants.
            yield return element;
            // Parent and RealParent are skipped so the walk never climbs back up. Indexers cannot
            // be read without arguments.
            var children = element.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.Name != "Parent" && p.Name != "RealParent")
                .SelectMany(p =>
                {
                    object value;
                    try
                    {
                        // Only Element or enumerable properties are read, strings excluded. A
                        // getter that throws counts as no value.
                        value = typeof(Element).IsAssignableFrom(p.PropertyType) || typeof(System.Collections.IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string) ? p.GetValue(element) : null;
                    }
                    catch (Exception)
                    {
                        value = null;
                    }

                    return value is Element single ? new[] { single } : (value as System.Collections.IEnumerable)?.OfType<Element>() ?? Enumerable.Empty<Element>();
                })
                .Where(c => c.Parent == element).Distinct().ToList();
            foreach (var child in children)
            {
                // Recursion is lazy, so each level is read only when the caller gets that far.
                foreach (var descendant in Tree(child))
                {
                    yield return descendant;
                }
            }
        }

    }
}
