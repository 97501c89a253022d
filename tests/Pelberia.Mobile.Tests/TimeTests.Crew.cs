/*
 * Covers the time jobs of people in charge. These are approving crew hours, answering whether a
 * site opens on Saturday, listing concrete pourings with their crew, and filling and sending a
 * timesheet, plus refusals that must leave the server untouched. Tests log in as a foreman or
 * superintendent, reach the person-in-charge menu or the calendar, and find controls by the name
 * of their event handler. They then check both the view model and the records in Time. The static
 * import of AppHost supplies Time, Tree, TapOn, Popup, Wait and IsHandler without a prefix.
 */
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
    // Domaine time, les jobs des responsables : approbation des heures, chantiers du samedi, coulées, feuille de temps.
    public partial class TimeTests
    {
        [Fact]
        public void Foreman_approves_the_crew_hours_once_the_absence_has_a_reason_and_the_alert_clears()
        {
            // Employee 00124, the foreman, has crew lines waiting, so the menu raises the approval
            // alert.
            var menu = OpenPersonInChargeMenu(AppHost.LogIn("00124", "Contremaitre1"));
            var menuModel = (PersonInChargeMenuViewModel)menu.BindingContext;
            Assert.True(menuModel.HasApprobationAlert);
            menu.Tap(g => g.Command != null && g.Command == menuModel.HoursWorkedApprobationCommand);
            var page = Assert.IsType<HoursWorkedApprobationPage>(Application.Current.Shown());
            var lines = (HoursWorkedApprobationViewModel)page.BindingContext;
            // SolvafenCount matches the two waiting lines, 9003 and 9004.
            Assert.Equal(2, lines.SolvafenCount);
            Assert.Equal(new[] { 9003, 9004 }, lines.HoursWorkedApprobations.Select(l => l.Id));
            // The local helpers find one line's button by its id in CommandParameter and its
            // Clicked handler, and list the visible label texts bound to one line.
            SfButton Button(string handler, int id) => Tree(page).OfType<SfButton>().First(b => Equals(b.CommandParameter, id) && IsHandler(b, "Clicked", handler));
            string[] TextsOf(int id) => Tree(page).OfType<Label>().Where(l => l.IsVisible && (l.BindingContext as HoursWorkedApprobationModel)?.Id == id).Select(l => l.Text).ToArray();
            Assert.Contains("Absence non définie", TextsOf(9004));
            Assert.DoesNotContain("Absence non définie", TextsOf(9003));

            // Approving 9004 before its absence has a reason is refused with an alert, and the
            // server line stays InProgress.
            Button("BtnApprove_OnClicked", 9004).SendClicked();
            Assert.Equal("Choisissez la raison de l'absence.", Page.Alerts.Last().Message);
            Assert.Equal(ApprobationStatusEnum.InProgress, Time.Lines.Single(l => l.Id == 9004).Status);
            // The absence button opens a picker. Choosing the personal-leave reason and pressing
            // OK stores absence code 2 on the server line and shows the reason on the card.
            Button("BtnAbsence_OnClicked", 9004).SendClicked();
            var picker = Tree(page).OfType<SfPicker>().Single(p => p.IsOpen);
            picker.SelectedItem = lines.Reasons.Single(r => r.Description == "Congé personnel");
            picker.SendOkButtonClicked();
            Assert.Equal(2, Time.Lines.Single(l => l.Id == 9004).AbsenceCode);
            Assert.Contains("Congé personnel", TextsOf(9004));

            // With a reason set, both lines approve and the list empties. Every line of work order
            // BT-7004 ends Approved.
            Button("BtnApprove_OnClicked", 9004).SendClicked();
            Button("BtnApprove_OnClicked", 9003).SendClicked();
            Assert.Empty(lines.HoursWorkedApprobations);
            Assert.All(Time.Lines.Where(l => l.WorkOrder == "BT-7004"), l => Assert.Equal(ApprobationStatusEnum.Approved, l.Status));
            // The menu's flag is recomputed by SetHasApprobationAlert, and with no line left
            // waiting it turns false.
            menuModel.SetHasApprobationAlert();
            Assert.False(menuModel.HasApprobationAlert);
        }

        [Fact]
        public void Superintendent_opens_a_site_on_Saturday_and_the_site_list_shows_the_answer()
        {
            var menu = OpenPersonInChargeMenu(AppHost.LogIn("00125", "Surintendant1"));
            var menuModel = (PersonInChargeMenuViewModel)menu.BindingContext;
            menu.Tap(g => g.Command != null && g.Command == menuModel.SiteOpenSaturdayCommand);
            // The branch follows the real date, so any single run covers only one of the two
            // halves.
            if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday || DateTime.Today.DayOfWeek == DayOfWeek.Sunday)
            {
                // La fin de semaine, l'échéance est passée : la page le dit et rien n'est envoyé.
                Assert.True(((StatusSiteOpenSaturdayViewModel)Application.Current.Shown().BindingContext).IsExpired);
                Assert.Empty(Time.SitesOpen);
                return;
            }

            var sites = Application.Current.Shown().Named<SfListView>("SiteListView");
            var site = sites.ItemsSource.Cast<SiteOpenSaturdayModel>().Single(s => s.ProjectCode == "P-1002");
            // Project P-1002 has no answer yet, so IsOpen is null rather than false.
            Assert.Null(site.IsOpen);
            sites.SendItemTapped(site);
            var status = Application.Current.Shown();
            // Answering yes stores an open record for this project on the coming Saturday.
            Tree(status).OfType<SfButton>().First(b => IsHandler(b, "Clicked", "ButtonYes_Clicked")).SendClicked();
            // Days until the next Saturday, kept in 0 to 6 by adding 7 before the modulo. On a
            // Wednesday, (6 - 3 + 7) % 7 = 3 days ahead.
            var saturday = DateTime.Today.AddDays(((int)DayOfWeek.Saturday - (int)DateTime.Today.DayOfWeek + 7) % 7);
            Assert.True(Time.SitesOpen.Single(s => s.ProjectCode == "P-1002" && s.SaturdayDate == saturday).IsOpen);
            // A different page is shown, so the status page closed after the answer.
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
            // There are 8 groups but only two pourings, 301 and 302. The second group holds 301,
            // whose label joins project code and name with a dash.
            Assert.Equal(8, pourings.FilteredModels.Count);
            Assert.Equal(new[] { 301, 302 }, pourings.FilteredModels.SelectMany(d => d.Models).Select(p => p.Id));
            Assert.Equal("P-1001-Tour Saint-Laurent", pourings.FilteredModels[1].Models.Single().CompleteProjectInfos);

            TapOn(card());
            // Tapping the card opens the actions popup. It is recognised as the open popup whose
            // content holds phoneGrid.
            var actions = Tree(page).OfType<SfPopupLayout>().Single(p => p.IsOpen && p.PopupView.ContentView?.FindByName<View>("phoneGrid") != null);
            TapOn(Tree(actions.PopupView.ContentView.FindByName<View>("phoneGrid")).OfType<View>().First(v => v.GestureRecognizers.Count > 0));
            var crewPage = Application.Current.Shown();
            var crew = (ConcretePouringUsersViewModel)crewPage.BindingContext;
            // The crew of pouring 301 lists the foreman first, then employee 00123.
            Assert.Equal(new[] { "00124", "00123" }, crew.Users.Select(u => u.Username));
            // Tapping a phone number opens callPopup showing that same number.
            TapOn(Tree(crewPage).OfType<Label>().First(l => l.Text == "5145550123"));
            Assert.Equal("5145550123", Tree(Popup(crewPage, "callPopup")).OfType<Label>().First().Text);

            // La recherche filtre les coulées par projet.
            page.Named<Entry>("searchEntry").Text = "tour";
            // The lowercase "tour" still matches the project name, so the search ignores case.
            // Only the group holding pouring 301 remains.
            Wait(() => pourings.FilteredModels.Count == 1);
            Assert.Equal(301, pourings.FilteredModels.Single().Models.Single().Id);
        }

        [Fact]
        public void Timesheet_slots_are_entered_on_the_pad_saved_deleted_then_a_payroll_note_and_the_week_go_to_payroll()
        {
            var calendar = OpenCalendar((FramePage)AppHost.LogIn("00124", "Contremaitre1"));
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.Timesheet);
            var view = Tree(calendar).OfType<TimesheetView>().Single();
            var sheet = (TimesheetViewModel)view.BindingContext;
            // The day already has 04:30 of worked time before any slot is added.
            Assert.Equal("04:30", sheet.WorkedTime);

            Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Add_Clicked")).SendClicked();
            var entry = Popup(view, "entryPopup");
            var pad = Tree(entry).OfType<NumericPadView>().Single();
            // Each time field is opened by its tap handler, typed as four digits on the pad and
            // confirmed with "D". 1200 gives 12:00 in and 1530 gives 15:30 out.
            foreach (var (handler, digits) in new[] { ("TimePickerInTapped", "1200"), ("TimePickerOutTapped", "1530") })
            {
                TapOn(Tree(entry).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, handler))));
                digits.ToList().ForEach(d => pad.Tap(d.ToString()));
                pad.Tap("D");
            }

            Tree(entry).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Save_Clicked")).SendClicked();
            // Times are stored as hhmmss numbers, so 12:00 is 120000 and 15:30 is 153000. Worked
            // time becomes 08:00: the earlier 04:30 plus the new 3:30.
            Assert.Contains(Time.TimesheetDetails, d => d.Username == "00124" && d.TimeAltKeyIn == 120000 && d.TimeAltKeyOut == 153000);
            Assert.Equal("08:00", sheet.WorkedTime);

            // Tapping detail 8001 reopens the entry popup on that slot.
            view.Named<SfListView>("detailsListView").SendItemTapped(sheet.Details.Single(d => d.Id == 8001));
            // Deleting asks for confirmation, which the hook accepts. The finally block clears the
            // hook even if an assertion fails, so it cannot leak into other tests.
            Page.AlertReply = a => a.Accept;
            try
            {
                TapOn(Tree(Popup(view, "entryPopup")).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "DeleteDetail_Tapped"))));
                Assert.DoesNotContain(Time.TimesheetDetails, d => d.Id == 8001);
                // Removing 8001 takes 04:30 off 08:00, leaving 03:30, so 8001 was the slot that
                // held the earlier time.
                Assert.Equal("03:30", sheet.WorkedTime);

                Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "View_Clicked")).SendClicked();
                // The week view totals the same 03:30 and reports 12.5 banked hours.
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
            // Sending the week for approval leaves it NotApproved with 3.5 payable hours, the
            // decimal form of 03:30, and the sheet can no longer be edited.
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
            // Une heure vide (la fin de l'avant-midi) ouvre le sélecteur à 00:00.
            TapOn(Tree(detail).OfType<Label>().First(l => l.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "TimePickerEndAMTapped"))));
            var timePicker = detail.Named<Syncfusion.XForms.Pickers.SfTimePicker>("timePicker");
            Assert.Equal((true, TimeSpan.Zero), (timePicker.IsOpen, timePicker.Time));

            var lunch = Tree(detail).OfType<SfSwitch>().Single(s => IsHandler(s, "StateChanged", "SfSwitchLunch_OnStateChanged"));
            lunch.SendToggled();
            // Toggling the lunch switch removes the lunch break. From 07:00 to 15:30 is 8.5 hours,
            // and with LunchBreak false nothing is taken off.
            Assert.Equal(8.5m, line.WorkedTime);
            Tree(detail).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Approve_Clicked")).SendClicked();

            var saved = Time.Lines.Single(l => l.Id == 9003);
            // Approving from the detail saves status, lunch flag and hours together. It returns to
            // the same list page, which now holds only 9004.
            Assert.Equal((ApprobationStatusEnum.Approved, false, 8.5m), (saved.Status, saved.LunchBreak, saved.WorkedTime.Value));
            Assert.Same(page, Application.Current.Shown());
            Assert.Equal(new[] { 9004 }, ((HoursWorkedApprobationViewModel)page.BindingContext).HoursWorkedApprobations.Select(l => l.Id));
        }

        [Fact]
        public void Holidays_payable_mark_the_calendar_week_and_adding_time_on_one_asks_first()
        {
            // The holiday is two days ahead. When that crosses Saturday, its weekday number is
            // lower than today's and the calendar must move to the next week. For example, Friday
            // (5) plus two is Sunday (0).
            var holiday = DateTime.Today.AddDays(2);
            var calendar = OpenCalendar((FramePage)AppHost.LogIn("00124", "Contremaitre1"));
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.Timesheet);
            var week = (CalendarViewModel)calendar.BindingContext;
            if (holiday.DayOfWeek < DateTime.Today.DayOfWeek)
            {
                TapOn(Tree(calendar).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "NextWeek_OnTapped"))));
            }

            var days = new[] { week.Sunday, week.Monday, week.Tuesday, week.Wednesday, week.Thursday, week.Friday, week.Saturday };
            // Exactly that day is marked as a holiday in the shown week.
            Assert.Equal(new[] { holiday }, days.Where(d => d.IsHoliday).Select(d => d.Date));
            calendar.Tap(g => g.CommandParameter is DayModel d && d.Date == holiday);
            Assert.True(week.IsSelectedDateHoliday);

            var view = Tree(calendar).OfType<TimesheetView>().Single();
            Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Add_Clicked")).SendClicked();
            // Adding time on the holiday raises an alert naming it, and the entry popup stays
            // closed.
            Assert.Contains("Fête du chantier", Page.Alerts.Last().Message);
            Assert.False(view.Named<SfPopupLayout>("entryPopup").IsOpen);
        }

        [Fact]
        public void Refused_actions_leave_the_server_unchanged_a_punch_without_project_and_a_slot_overlapping_or_reversed()
        {
            var frame = (FramePage)AppHost.LogIn();
            // The location policy is marked accepted before opening tab "6", where the punch view
            // is found.
            App.GlobalOptions.HasAcceptLocationPrivacyPolicy = true;
            frame.Tap("6");
            var punch = Tree(frame).OfType<PunchView>().Single();
            TapOn(Tree(punch).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PunchInTapped"))));
            Assert.Equal("Veuillez choisir un projet.", Page.Alerts.Last().Message);
            // With no project chosen, punching in is refused and no punch for today reaches the
            // server.
            Assert.DoesNotContain(Time.Punches, p => p.Date == DateTime.Today);

            frame = (FramePage)AppHost.LogIn("00124", "Contremaitre1");
            var calendar = OpenCalendar(frame);
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.Timesheet);
            var view = Tree(calendar).OfType<TimesheetView>().Single();
            var sheet = (TimesheetViewModel)view.BindingContext;
            Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Add_Clicked")).SendClicked();
            (sheet.EntryIn, sheet.EntryOut) = ("11:00", "12:00");
            // The times are set straight on the view model, bypassing the pad. 11:00 to 12:00
            // overlaps a slot this user already has, so saving is refused.
            Tree(Popup(view, "entryPopup")).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Save_Clicked")).SendClicked();
            Assert.Equal("Des plages horaires se chevauchent.", Page.Alerts.Last().Message);
            (sheet.EntryIn, sheet.EntryOut) = ("15:00", "14:00");
            // The reversed slot, 15:00 in and 14:00 out, fails the in-before-out check instead.
            Tree(Popup(view, "entryPopup")).OfType<Button>().Single(b => IsHandler(b, "Clicked", "Save_Clicked")).SendClicked();
            Assert.Equal(Properties.Resources.EntryInIsGreaterOrEqualToOutMessage, Page.Alerts.Last().Message);
            // After both refusals, the user still has exactly one detail on the server.
            Assert.Single(Time.TimesheetDetails, d => d.Username == "00124");
        }

        /// <summary>
        /// Opens tab "1", taps the profile view's person-in-charge command and returns the menu
        /// page, failing unless that page is shown.
        /// </summary>
        private static PersonInChargeMenuPage OpenPersonInChargeMenu(Page shown)
        {
            var frame = (FramePage)shown;
            frame.Tap("1");
            var profile = Tree(frame).OfType<Views.Profile.ProfileView>().Single();
            profile.Tap(g => g.Command != null && g.Command == ((ProfileTestViewModel)profile.BindingContext).PersonInChargeMenuCommand);
            return Assert.IsType<PersonInChargeMenuPage>(Application.Current.Shown());
        }
    }
}
