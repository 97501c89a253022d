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

namespace Pelberia.Mobile.Tests
{
    // Domaine time : pointage, horaire, heures, disponibilités, coulées, du démarrage de l'App jusqu'au serveur.
    public class TimeTests
    {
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
            punch.Named<SfPopupLayout>("privacyPolicyPopup").PopupView.SendAcceptClicked();
            var slot = Time.Punches.Single(p => p.Username == "00123" && p.Date == DateTime.Today);
            Assert.Equal((9002, (int?)null), (slot.SolvafenId.Value, slot.End));

            TapOn(Tree(punch).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PunchOutTapped"))));
            Assert.NotNull(slot.End);
            var questions = punch.Named<SfPopupLayout>("questionsPopup");
            Assert.True(questions.IsOpen);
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
            var sunday = DateTime.Today.AddDays(-1).AddDays(-(int)DateTime.Today.AddDays(-1).DayOfWeek);
            picker.SelectedItem = ((PunchViewModel)punch.BindingContext).Weeks.Single(w => w.SundayDate.Date == sunday);
            picker.SendOkButtonClicked();
            var days = Tree(punch.Named<StackLayout>("weekLayout")).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("08:30", days);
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
            Assert.True(today.HasDataNotView && today.IsSelected);

            var schedule = Tree(calendar).OfType<ScheduleView>().Single();
            var list = schedule.Named<SfListView>("dispatchListView");
            Assert.True(list.IsVisible);
            list.SendItemTapped(list.ItemsSource.Cast<DispatchModel>().Single(d => d.ProjectNumber == "P-1001"));
            Assert.Contains(Tree(schedule).OfType<Label>(), l => l.IsVisible && l.Text == "Tour Saint-Laurent");
            Assert.Contains("00123", Time.Dispatches.Single(d => d.Id == 7001).ViewedBy);
            Assert.Equal(2, App.ViewModel.NbDispatchNotRead);
            Assert.Equal(2, week.CalendarAlertCount - App.ViewModel.NbAvailabilitySaturday);

            // Les talons de paie : le jour de paie de la semaine est marqué et montre son talon.
            var yesterday = DateTime.Today.AddDays(-1);
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.PayStub);
            if (yesterday.DayOfWeek == DayOfWeek.Saturday)
            {
                TapOn(Tree(calendar).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PreviousWeek_OnTapped"))));
            }

            var days = new[] { week.Sunday, week.Monday, week.Tuesday, week.Wednesday, week.Thursday, week.Friday, week.Saturday };
            Assert.Equal(new[] { yesterday }, days.Where(d => d.HasData).Select(d => d.Date));
            calendar.Tap(g => g.CommandParameter is DayModel d && d.Date == yesterday);
            var stubs = (Views.Profile.PayStubViewModel)Tree(calendar).OfType<Controls.Profile.Paystub.PaystubView>().Single().BindingContext;
            Assert.Equal("talon-00123-1.pdf", stubs.PayStubs.Single().StubFile);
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
            TapOn(Tree(Popup(schedule, "contextMenuPopup")).OfType<View>().Last(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "SendWorkOrderByEmail"))));
            Wait(() => Page.Alerts.Any(a => a.Title == "Succès"));
            Assert.Contains("work-order BT-7001 to julie.tremblay@example.com", AppHost.Server.Outbox);

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "TapGestureRecognizer_OnTapped"))));
            TapOn(Tree(Popup(schedule, "contextMenuPopup")).OfType<View>().Last(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "WriteMessageClicked"))));
            var write = Application.Current.Shown();
            write.Named<Entry>("txtTitle").Text = "Coffrage demain";
            write.Named<Editor>("txtEditor").Text = "Apportez vos harnais.";
            write.Named<SfButton>("btnSend").SendClicked();
            Assert.Equal("Message envoyé", Page.Alerts.Last().Title);
            Assert.NotSame(write, Application.Current.Shown());

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "Worker_OnTapped"))));
            var workers = Assert.IsType<WorkerPage>(Application.Current.Shown());
            var workersList = Tree(workers).OfType<WorkersList>().First();
            Assert.Equal(new[] { "Marc Roy", "Paul Bouchard" }, workersList.Workers.Select(w => w.CompleteName));
            var paul = workersList.Workers[1];
            Tree(workersList).OfType<Button>().First(b => b.Command == workersList.AbsenceCommand && b.CommandParameter == paul).SendClicked();
            var absence = Tree(workersList).OfType<SfPopupLayout>().Single(p => p.IsOpen).PopupView.ContentView;
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), absence.FindByName<Label>("lblStartDateValue").Text);
            Assert.Equal("Maladie", absence.FindByName<Label>("lblReasonAbsence").Text);

            // La dernière affectation d'un ouvrier ouvre son bon de travail.
            Tree(workersList).OfType<Button>().First(b => b.Command == workersList.LastAssignationCommand && b.CommandParameter == workersList.Workers[0]).SendClicked();
            var last = (ScheduleViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal(("BT-7001", "Tour Saint-Laurent"), (last.Dispatch.DispatchNumber, last.Dispatch.ProjectName));

            TapOn(Tree(schedule).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PersonInCharge_OnTapped"))));
            var inCharge = (PersonInChargeViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal("Julie Tremblay", inCharge.PersonInCharges.Single().CompleteName);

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
            Assert.DoesNotContain("00125", Time.Dispatches.Single(d => d.Id == 7001).ViewedBy);
        }

        [Fact]
        public void Saturday_availability_is_answered_and_the_answer_is_shown_again()
        {
            var frame = (FramePage)AppHost.LogIn();
            var calendar = OpenCalendar(frame);
            Assert.Equal(1, App.ViewModel.NbAvailabilitySaturday);
            var week = (CalendarViewModel)calendar.BindingContext;
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.AvailabilitySaturday);
            var view = Tree(calendar).OfType<AvailabilitySaturdayView>().Single();
            Tree(view).OfType<Syncfusion.XForms.Buttons.SfButton>().Single(b => b.Text == "Oui").SendClicked();
            Assert.Equal("Succès", Page.Alerts.Last().Title);
            Assert.True(Time.SaturdayAnswers.Single(a => a.Username == "00123").Available);

            week.ChangeCalendarContext(week.Menus.Single(m => m.Type == CalendarTypeEnum.Schedule));
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.AvailabilitySaturday);
            view = Tree(calendar).OfType<AvailabilitySaturdayView>().Single();
            Assert.Contains(Tree(view).OfType<Label>().SelectMany(l => l.FormattedText?.Spans.Select(x => x.Text) ?? Enumerable.Empty<string>()), t => t == "Oui");
        }

        [Fact]
        public void Foreman_approves_the_crew_hours_once_the_absence_has_a_reason_and_the_alert_clears()
        {
            var menu = OpenPersonInChargeMenu(AppHost.LogIn("00124", "Contremaitre1"));
            var menuModel = (PersonInChargeMenuViewModel)menu.BindingContext;
            Assert.True(menuModel.HasApprobationAlert);
            menu.Tap(g => g.Command != null && g.Command == menuModel.HoursWorkedApprobationCommand);
            var page = Assert.IsType<HoursWorkedApprobationPage>(Application.Current.Shown());
            var lines = (HoursWorkedApprobationViewModel)page.BindingContext;
            Assert.Equal(2, lines.SolvafenCount);
            Assert.Equal(new[] { 9003, 9004 }, lines.HoursWorkedApprobations.Select(l => l.Id));
            SfButton Button(string handler, int id) => Tree(page).OfType<SfButton>().First(b => Equals(b.CommandParameter, id) && IsHandler(b, "Clicked", handler));

            Button("BtnApprove_OnClicked", 9004).SendClicked();
            Assert.Equal("Choisissez la raison de l'absence.", Page.Alerts.Last().Message);
            Assert.Equal(ApprobationStatusEnum.InProgress, Time.Lines.Single(l => l.Id == 9004).Status);
            Button("BtnAbsence_OnClicked", 9004).SendClicked();
            var picker = Tree(page).OfType<SfPicker>().Single(p => p.IsOpen);
            picker.SelectedItem = lines.Reasons.Single(r => r.Description == "Maladie");
            picker.SendOkButtonClicked();
            Assert.Equal(1, Time.Lines.Single(l => l.Id == 9004).AbsenceCode);
            Assert.Equal("Maladie", lines.HoursWorkedApprobations.Single(l => l.Id == 9004).AbsenceReasonDescription);

            Button("BtnApprove_OnClicked", 9004).SendClicked();
            Button("BtnApprove_OnClicked", 9003).SendClicked();
            Assert.Empty(lines.HoursWorkedApprobations);
            Assert.All(Time.Lines.Where(l => l.WorkOrder == "BT-7004"), l => Assert.Equal(ApprobationStatusEnum.Approved, l.Status));
            menuModel.SetHasApprobationAlert();
            Assert.False(menuModel.HasApprobationAlert);
        }

        [Fact]
        public void Superintendent_opens_a_site_on_Saturday_and_the_site_list_shows_the_answer()
        {
            var menu = OpenPersonInChargeMenu(AppHost.LogIn("00125", "Surintendant1"));
            var menuModel = (PersonInChargeMenuViewModel)menu.BindingContext;
            menu.Tap(g => g.Command != null && g.Command == menuModel.SiteOpenSaturdayCommand);
            var sites = Application.Current.Shown().Named<SfListView>("SiteListView");
            var site = sites.ItemsSource.Cast<SiteOpenSaturdayModel>().Single(s => s.ProjectCode == "P-1002");
            Assert.Null(site.IsOpen);
            sites.SendItemTapped(site);
            var status = Application.Current.Shown();
            Tree(status).OfType<SfButton>().First(b => IsHandler(b, "Clicked", "ButtonYes_Clicked")).SendClicked();
            var saturday = DateTime.Today.AddDays(((int)DayOfWeek.Saturday - (int)DateTime.Today.DayOfWeek + 7) % 7);
            Assert.True(Time.SitesOpen.Single(s => s.ProjectCode == "P-1002" && s.SaturdayDate == saturday).IsOpen);
            Assert.NotSame(status, Application.Current.Shown());
        }

        [Fact]
        public void Concrete_pourings_of_the_week_in_the_user_region_and_the_crew_from_the_actions_popup()
        {
            var menu = OpenPersonInChargeMenu(AppHost.LogIn("00124", "Contremaitre1"));
            menu.Tap(g => g.Command != null && g.Command == ((PersonInChargeMenuViewModel)menu.BindingContext).ConcretePouringPlanningCommand);
            var page = Application.Current.Shown();
            var pourings = (ConcretePouringViewModel)page.BindingContext;
            // La page charge les coulées en arrière-plan : on attend que leurs cartes soient construites.
            Func<View> card = () => Tree(page).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => g.CommandParameter is ConcretePouringModel p && p.Id == 301));
            Wait(() => card() != null);
            Assert.Equal(8, pourings.FilteredModels.Count);
            Assert.Equal(new[] { 301, 302 }, pourings.FilteredModels.SelectMany(d => d.Models).Select(p => p.Id));
            Assert.Equal("P-1001-Tour Saint-Laurent", pourings.FilteredModels[1].Models.Single().CompleteProjectInfos);

            TapOn(card());
            var actions = Tree(page).OfType<SfPopupLayout>().Single(p => p.IsOpen && p.PopupView.ContentView?.FindByName<View>("phoneGrid") != null);
            TapOn(Tree(actions.PopupView.ContentView.FindByName<View>("phoneGrid")).OfType<View>().First(v => v.GestureRecognizers.Count > 0));
            var crew = (ConcretePouringUsersViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal(new[] { "00124", "00123" }, crew.Users.Select(u => u.Username));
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

        [Fact]
        public void Timesheet_slots_are_entered_on_the_pad_saved_deleted_then_a_payroll_note_and_the_week_go_to_payroll()
        {
            var calendar = OpenCalendar((FramePage)AppHost.LogIn("00124", "Contremaitre1"));
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.Timesheet);
            var view = Tree(calendar).OfType<TimesheetView>().Single();
            var sheet = (TimesheetViewModel)view.BindingContext;
            Assert.Equal("04:30", sheet.WorkedTime);

            Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Add_Clicked")).SendClicked();
            var entry = Popup(view, "entryPopup");
            var pad = Tree(entry).OfType<NumericPadView>().Single();
            foreach (var (handler, digits) in new[] { ("TimePickerInTapped", "1200"), ("TimePickerOutTapped", "1530") })
            {
                TapOn(Tree(entry).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, handler))));
                digits.ToList().ForEach(d => pad.Tap(d.ToString()));
                pad.Tap("D");
            }

            Tree(entry).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Save_Clicked")).SendClicked();
            Assert.Contains(Time.TimesheetDetails, d => d.Username == "00124" && d.TimeAltKeyIn == 120000 && d.TimeAltKeyOut == 153000);
            Assert.Equal("08:00", sheet.WorkedTime);

            view.Named<SfListView>("detailsListView").SendItemTapped(sheet.Details.Single(d => d.Id == 8001));
            Page.AlertReply = a => a.Accept;
            try
            {
                TapOn(Tree(Popup(view, "entryPopup")).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "DeleteDetail_Tapped"))));
                Assert.DoesNotContain(Time.TimesheetDetails, d => d.Id == 8001);
                Assert.Equal("03:30", sheet.WorkedTime);

                Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "View_Clicked")).SendClicked();
                Assert.Equal("03:30", sheet.GlobalWeek.TotalWorked);
                Assert.Equal(12.5, sheet.TotalHoursBanked);
                TapOn(Tree(Popup(view, "popupLayout")).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "AddNote_OnTapped"))));
                Tree(Popup(view, "payrollNotePopup")).OfType<Entry>().Single().Text = "Formation SST jeudi";
                Tree(Popup(view, "payrollNotePopup")).OfType<SfButton>().Single(b => IsHandler(b, "Clicked", "SavePayrollNote_Clicked")).SendClicked();
                Assert.Equal("Formation SST jeudi", Time.Timesheets.Single(t => t.Username == "00124").Note);
                Tree(Popup(view, "popupLayout")).OfType<SfButton>().Single(b => IsHandler(b, "Clicked", "SendApprobation_Clicked")).SendClicked();
            }
            finally
            {
                Page.AlertReply = null;
            }

            var week = Time.Timesheets.Single(t => t.Username == "00124");
            Assert.Equal((ApprobationStatusEnum.NotApproved, 3.5m), (week.Status, week.TotalPayable.Value));
            Assert.False(sheet.CanEdit);
        }

        [Fact]
        public void Foreman_modifies_a_line_in_its_detail_and_saving_approves_it_with_the_recomputed_hours()
        {
            var menu = OpenPersonInChargeMenu(AppHost.LogIn("00124", "Contremaitre1"));
            menu.Tap(g => g.Command != null && g.Command == ((PersonInChargeMenuViewModel)menu.BindingContext).HoursWorkedApprobationCommand);
            var page = (HoursWorkedApprobationPage)Application.Current.Shown();
            Tree(page).OfType<SfButton>().First(b => Equals(b.CommandParameter, 9003) && IsHandler(b, "Clicked", "Update_OnClicked")).SendClicked();
            var detail = Assert.IsType<HoursWorkedApprobationDetailPage>(Application.Current.Shown());
            var line = ((HoursWorkedApprobationDetailViewModel)detail.BindingContext).HoursWorkedApprobation;
            Assert.Equal(("Marc", "07:00:00", "15:30:00"), (line.FirstName, line.TimeStartAM, line.TimeEndPM));

            var lunch = Tree(detail).OfType<SfSwitch>().Single(s => IsHandler(s, "StateChanged", "SfSwitchLunch_OnStateChanged"));
            lunch.SendToggled();
            Assert.Equal(8.5m, line.WorkedTime);
            Tree(detail).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Approve_Clicked")).SendClicked();

            var saved = Time.Lines.Single(l => l.Id == 9003);
            Assert.Equal((ApprobationStatusEnum.Approved, false, 8.5m), (saved.Status, saved.LunchBreak, saved.WorkedTime.Value));
            Assert.Same(page, Application.Current.Shown());
            Assert.Equal(new[] { 9004 }, ((HoursWorkedApprobationViewModel)page.BindingContext).HoursWorkedApprobations.Select(l => l.Id));
        }

        [Fact]
        public void Holidays_payable_mark_the_calendar_week_and_adding_time_on_one_asks_first()
        {
            var holiday = DateTime.Today.AddDays(2);
            var calendar = OpenCalendar((FramePage)AppHost.LogIn("00124", "Contremaitre1"));
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.Timesheet);
            var week = (CalendarViewModel)calendar.BindingContext;
            if (holiday.DayOfWeek < DateTime.Today.DayOfWeek)
            {
                TapOn(Tree(calendar).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "NextWeek_OnTapped"))));
            }

            var days = new[] { week.Sunday, week.Monday, week.Tuesday, week.Wednesday, week.Thursday, week.Friday, week.Saturday };
            Assert.Equal(new[] { holiday }, days.Where(d => d.IsHoliday).Select(d => d.Date));
            calendar.Tap(g => g.CommandParameter is DayModel d && d.Date == holiday);
            Assert.True(week.IsSelectedDateHoliday);

            var view = Tree(calendar).OfType<TimesheetView>().Single();
            Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Add_Clicked")).SendClicked();
            Assert.Contains("Fête du chantier", Page.Alerts.Last().Message);
            Assert.False(view.Named<SfPopupLayout>("entryPopup").IsOpen);
        }

        [Fact]
        public void Refused_actions_leave_the_server_unchanged_a_punch_without_project_and_a_slot_overlapping_or_reversed()
        {
            var frame = (FramePage)AppHost.LogIn();
            App.GlobalOptions.HasAcceptLocationPrivacyPolicy = true;
            frame.Tap("6");
            var punch = Tree(frame).OfType<PunchView>().Single();
            TapOn(Tree(punch).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PunchInTapped"))));
            Assert.Equal("Veuillez choisir un projet.", Page.Alerts.Last().Message);
            Assert.DoesNotContain(Time.Punches, p => p.Date == DateTime.Today);

            frame = (FramePage)AppHost.LogIn("00124", "Contremaitre1");
            var calendar = OpenCalendar(frame);
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.Timesheet);
            var view = Tree(calendar).OfType<TimesheetView>().Single();
            var sheet = (TimesheetViewModel)view.BindingContext;
            Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Add_Clicked")).SendClicked();
            (sheet.EntryIn, sheet.EntryOut) = ("11:00", "12:00");
            Tree(Popup(view, "entryPopup")).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Save_Clicked")).SendClicked();
            Assert.Equal("Des plages horaires se chevauchent.", Page.Alerts.Last().Message);
            (sheet.EntryIn, sheet.EntryOut) = ("15:00", "14:00");
            Tree(Popup(view, "entryPopup")).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Save_Clicked")).SendClicked();
            Assert.Equal(Properties.Resources.EntryInIsGreaterOrEqualToOutMessage, Page.Alerts.Last().Message);
            Assert.Single(Time.TimesheetDetails, d => d.Username == "00124");
        }

        private static PersonInChargeMenuPage OpenPersonInChargeMenu(Page shown)
        {
            var frame = (FramePage)shown;
            frame.Tap("1");
            var profile = Tree(frame).OfType<Views.Profile.ProfileView>().Single();
            profile.Tap(g => g.Command != null && g.Command == ((ProfileTestViewModel)profile.BindingContext).PersonInChargeMenuCommand);
            return Assert.IsType<PersonInChargeMenuPage>(Application.Current.Shown());
        }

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

            for (int i = 0; i < 100 && !Done(); i++)
            {
                System.Threading.Thread.Sleep(50);
            }

            Assert.True(Done());
        }

        // La vue construite d'un popup ouvert.
        private static View Popup(Element root, string name) => root.Named<SfPopupLayout>(name).PopupView.ContentView;

        // Tout l'arbre sous un élément : enfants, contenus, vues de gabarits et de popups ouverts.
        private static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            var children = element.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.Name != "Parent" && p.Name != "RealParent")
                .SelectMany(p =>
                {
                    object value;
                    try
                    {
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
                foreach (var descendant in Tree(child))
                {
                    yield return descendant;
                }
            }
        }

        // Le doigt sur une vue : son premier TapGestureRecognizer.
        private static void TapOn(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        private static bool IsHandler(object source, string name) => IsHandler(source, "Tapped", name);

        // Le gestionnaire qu'un événement de l'élément appelle, nommé comme dans le code de la page.
        private static bool IsHandler(object source, string eventName, string name)
        {
            for (var type = source.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(eventName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return (field.GetValue(source) as Delegate)?.GetInvocationList().Any(d => d.Method.Name == name) == true;
                }
            }

            return false;
        }
    }
}
