/*
 * Exercises the hours-worked confirmation view and the timesheet for one site employee, driving
 * the UI through AppHost. Each test logs in, opens the calendar, acts on it by tapping gesture
 * recognizers and sending clicks and list item taps, and then checks view-model values, visible
 * labels and the records in Time. The first test moves from today's two projects to the previous
 * week's single project and then to an empty day. The second banks hours in a popup, sends the
 * week and reopens the sheet to read the bank back. Days, Spans and Seen read the week's days and
 * the span texts of visible labels only.
 */
using System;
using System.Linq;
using Pelberia.Mobile.Controls.Profile.HoursWorkedConfirmation;
using Pelberia.Mobile.Controls.Profile.Timesheet;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.HoursWorkConfirmation;
using Pelberia.Mobile.ViewModels.Profile.Timesheet;
using Pelberia.Mobile.Views;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;
using static Pelberia.Mobile.Tests.AppHost;

namespace Pelberia.Mobile.Tests
{
    // Domaine time, l'employée de chantier à la feuille de temps (00128) : ses heures du jour confirmées et sa banque d'heures.
    public partial class TimeTests
    {
        [Fact]
        public void Hours_worked_of_a_day_are_shown_project_by_project_and_the_calendar_marks_the_days_that_have_some()
        {
            var calendar = OpenCalendar((FramePage)AppHost.LogIn("00128", "Chantier2"));
            var week = (CalendarViewModel)calendar.BindingContext;
            // Choosing the hours-worked menu switches the calendar's mode, and only after that do
            // the days report HasData for confirmed hours.
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.HoursWorkedConfirmation);
            Assert.Equal(new[] { DateTime.Today }, Days(week).Where(d => d.HasData).Select(d => d.Date));

            // Deux projets aujourd'hui : la liste, puis le détail de celui qu'on touche.
            var view = Tree(calendar).OfType<HoursWorkedConfirmationView>().Single();
            var list = view.Named<SfListView>("projectListView");
            Assert.True(list.IsVisible);
            // Assert.Equal compares the two sequences element by element, so the list must keep
            // the server's order of today's lines for this employee.
            Assert.Equal(Time.Lines.Where(l => l.EmployeeNumber == "00128" && l.ProjectDate == DateTime.Today).Select(l => l.ProjectCode),
                list.ItemsSource.Cast<HoursWorkedModel>().Select(p => p.ProjectNumber));
            // Tapping one project hides the list and shows its detail. 3.75m.ToString() uses the
            // current culture, so the expected text follows the machine's decimal separator.
            list.SendItemTapped(list.ItemsSource.Cast<HoursWorkedModel>().Single(p => p.ProjectNumber == "P-1002"));
            Assert.False(list.IsVisible);
            Assert.Contains(Tree(view).OfType<Label>(), l => Seen(l) && l.Text == "École des Pins");
            Assert.Contains(3.75m.ToString(), Spans(view));
            // The back control has no name, so it is found by the name of its tap handler through
            // IsHandler.
            TapOn(Tree(view).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "Back_OnTapped"))));
            Assert.True(list.IsVisible);

            // La semaine d'avant : un seul projet ce jour-là, montré d'emblée.
            TapOn(Tree(calendar).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "PreviousWeek_OnTapped"))));
            // Moving back one week reloads the days, and the only day with data is then seven days
            // before today.
            Assert.Equal(new[] { DateTime.Today.AddDays(-7) }, Days(week).Where(d => d.HasData).Select(d => d.Date));
            // Tapping a day rebuilds the hours view, so the view is looked up again before the
            // next checks.
            calendar.Tap(g => g.CommandParameter is DayModel d && d.Date == DateTime.Today.AddDays(-7));
            view = Tree(calendar).OfType<HoursWorkedConfirmationView>().Single();
            Assert.False(view.Named<SfListView>("projectListView").IsVisible);
            Assert.Contains(Tree(view).OfType<Label>(), l => Seen(l) && l.Text == "Tour Saint-Laurent");
            Assert.Contains(9.0m.ToString(), Spans(view));

            // Un jour sans heures : le message seul, sans fiche vide.
            calendar.Tap(g => g.CommandParameter is DayModel d && d == Days(week).First(x => !x.HasData));
            view = Tree(calendar).OfType<HoursWorkedConfirmationView>().Single();
            Assert.Contains(Tree(view).OfType<Label>(), l => Seen(l) && l.Text == Properties.Resources.NoAssignmentForThisDay);
            // Spans counts only labels that are visible up the whole parent chain, so an empty
            // result means no hidden or shown detail card carries text.
            Assert.Empty(Spans(view));
        }

        [Fact]
        public void Hours_moved_to_the_bank_lower_the_payable_total_sent_to_payroll_and_the_bank_shows_them_again()
        {
            var calendar = OpenCalendar((FramePage)AppHost.LogIn("00128", "Chantier2"));
            var view = Tree(calendar).OfType<TimesheetView>().Single();
            var sheet = (TimesheetViewModel)view.BindingContext;
            // The week opens with 08:00 worked and 6.0 hours already banked.
            Assert.Equal("08:00", sheet.WorkedTime);
            Tree(view).OfType<Button>().Single(b => IsHandler(b, "Clicked", "View_Clicked")).SendClicked();
            Assert.Equal(6.0, sheet.TotalHoursBanked);

            TapOn(Tree(Popup(view, "popupLayout")).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => IsHandler(g, "BankedTime_Tapped"))));
            var banked = Popup(view, "bankedTimePopup");
            // Each "0.25" tap adds a quarter hour. Two taps give a difference of 0.5, shown as
            // 00:30. The bank total goes from 6.0 to 6.5 and the payable total from 8.0 to 7.5.
            banked.Tap("0.25");
            banked.Tap("0.25");
            Assert.Equal(new[] { "00", ":", "30" }, Spans(banked).Take(3));
            Assert.Equal((0.5, 6.5, 7.5), (sheet.RealDifferenceBankedTime, sheet.RealTotalBankedTime, sheet.TotalHoursPayable));
            Tree(banked).OfType<Button>().Single(b => IsHandler(b, "Clicked", "SaveBankedTime_OnClicked")).SendClicked();
            Assert.False(view.Named<Syncfusion.XForms.PopupLayout.SfPopupLayout>("bankedTimePopup").IsOpen);
            Assert.Contains(Tree(Popup(view, "popupLayout")).OfType<Label>(), l => l.Text == "07:30");

            // Quitter la semaine sans l'envoyer : la question, et « Non » la garde ouverte.
            var weekPopup = view.Named<Syncfusion.XForms.PopupLayout.SfPopupLayout>("popupLayout");
            // Setting IsOpen directly stands for leaving the week. The alert it raises is recorded
            // in Page.Alerts.
            weekPopup.IsOpen = false;
            Assert.Equal(Properties.Resources.LeavingTimesheetWithoutSending, Page.Alerts.Last().Message);
            Assert.True(weekPopup.IsOpen);

            // Every confirmation asked during sending is accepted. The finally block clears the
            // static reply so that later alerts fall back to the default answer.
            Page.AlertReply = a => a.Accept;
            try
            {
                Tree(Popup(view, "popupLayout")).OfType<SfButton>().Single(b => IsHandler(b, "Clicked", "SendApprobation_Clicked")).SendClicked();
            }
            finally
            {
                Page.AlertReply = null;
            }

            var sent = Time.Timesheets.Single(t => t.Username == "00128");
            // The server keeps only this week's banked difference, 0.5, not the running bank total
            // of 6.5.
            Assert.Equal((ApprobationStatusEnum.NotApproved, 7.5m, 0.5m), (sent.Status, sent.TotalPayable.Value, sent.TotalBank.Value));

            // La feuille rouverte (autre menu, puis la feuille) lit la banque du serveur.
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.PayStub);
            calendar.Tap(g => g.CommandParameter is CalendarMenuModel m && m.Type == CalendarTypeEnum.Timesheet);
            Assert.Equal(6.5, ((TimesheetViewModel)Tree(calendar).OfType<TimesheetView>().Single().BindingContext).TotalHoursBanked);
        }

        /// <summary>
        /// The days run in the order Sunday to Saturday, which is the order the HasData checks see.
        /// </summary>
        private static DayModel[] Days(CalendarViewModel week)
            => new[] { week.Sunday, week.Monday, week.Tuesday, week.Wednesday, week.Thursday, week.Friday, week.Saturday };

        // Les textes des spans des étiquettes qu'on voit.
        private static string[] Spans(View view)
            => Tree(view).OfType<Label>().Where(Seen).SelectMany(l => l.FormattedText?.Spans.Select(s => s.Text) ?? Enumerable.Empty<string>()).ToArray();

        // Visible, elle et tout ce qui la contient.
        private static bool Seen(Element element)
            => element == null || (element is not VisualElement v || v.IsVisible) && Seen(element.Parent);
    }
}
