/*
 * Runs the app shell end to end against the server reached through AppHost.Server. It covers
 * login, start-up with a saved user, registration, password recovery and change, logout, consent
 * settings, the new-version prompt, push notifications and badge counts. Each test starts the app
 * or logs in through AppHost, drives controls by their name or their gesture command, then checks
 * both the page shown and the employee records on the server. A bare AppHost.Start stands for a
 * fresh install. Passing Application.PropertiesFolder starts again on what earlier runs saved,
 * which is how persistence of the user, password and T4 reading is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OneSignalSDK.Xamarin;
using Pelberia.Mobile.Views;
using Pelberia.Mobile.Views.Menu;
using Pelberia.Mobile.Views.Profile;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class ShellTests
    {
        [Fact]
        public void Login_with_good_credentials_opens_FramePage_and_saves_the_last_user()
        {
            // Le code tapé avec des espaces est gardé tel qu'il est envoyé.
            var frame = Assert.IsType<FramePage>(AppHost.LogIn(" 00123 "));
            // Both saved codes hold "00123" without the surrounding spaces. The password is kept
            // as well, which lets a later start log in without the form.
            Assert.Equal(("00123", "00123"), (App.GlobalOptions.LastEmployeeCode, App.GlobalOptions.LastUsername));
            Assert.Equal("Chantier1", App.GlobalOptions.LastPassword);
            Assert.Equal("Marc", App.CurrentUser.FirstName);
        }

        [Fact]
        public void Start_logs_the_saved_user_in_and_sends_an_unlinked_account_to_RegisterPage()
        {
            AppHost.LogIn();
            // Starting again on the saved properties logs the stored user in directly and lands on
            // FramePage.
            var app = AppHost.Start(Application.PropertiesFolder);
            var frame = Assert.IsType<FramePage>(app.Shown());
            // Collects the command parameter of every tap gesture in the frame. The one-character
            // ones are the tab keys.
            var tabs = frame.Descendants().OfType<View>().SelectMany(v => v.GestureRecognizers.OfType<TapGestureRecognizer>()).Select(g => g.CommandParameter as string);
            // Exactly six tabs are expected, "0" to "6" without "4". The null check drops gestures
            // with no string parameter, and sorting makes the check independent of layout order.
            Assert.Equal(new[] { "0", "1", "2", "3", "5", "6" }, tabs.Where(t => t?.Length == 1).OrderBy(t => t));

            // Unlinking the account on the server sends the next start to registration even though
            // the credentials are still saved.
            AppHost.Server.Find("00123").Linked = false;
            Assert.IsType<RegisterPage>(AppHost.Start(Application.PropertiesFolder).Shown());
        }

        [Fact]
        public void Login_refused_by_the_server_shows_its_message_for_a_wrong_or_empty_password()
        {
            // A wrong password and an empty one both reach the server and come back with its
            // refusal text, leaving LoginPage shown.
            foreach (var password in new[] { "Mauvais1", "" })
            {
                var page = AppHost.LogIn(password: password);
                Assert.IsType<LoginPage>(page);
                Assert.EndsWith("Code d'employé ou mot de passe invalide.", Page.Alerts.Last().Message);
                // The password box is emptied after each refusal.
                Assert.Equal(string.Empty, page.Named<Entry>("txtPassword").Text);
            }
        }

        [Fact]
        public void Reading_the_T4_is_recorded_and_the_next_login_goes_straight_to_FramePage()
        {
            // Employee 00127 has not read the T4, so login opens T4Page instead of FramePage.
            var t4 = Assert.IsType<T4Page>(AppHost.LogIn("00127", "Nouveau1"));
            var confirm = t4.Named<SfButton>("btnConfirm");
            t4.Named<SfCheckBox>("confirmCheckbox").SendClicked();
            confirm.SendClicked();

            // Confirming records T4Read on the server, which is why the later restart goes
            // straight to FramePage.
            Assert.True(AppHost.Server.Find("00127").T4Read);
            Assert.IsType<FramePage>(Application.Current.Shown());
            Assert.IsType<FramePage>(AppHost.Start(Application.PropertiesFolder).Shown());
        }

        [Fact]
        public void Logout_from_the_parameters_returns_to_LoginPage()
        {
            var parameters = AppHost.OpenParameters();
            // Any confirmation alert raised by logout is answered with its accept choice so the
            // logout goes through.
            Page.AlertReply = alert => alert.Accept;
            // Taps the gesture bound to the settings view model's LogoutCommand.
            parameters.Tap(g => g.Command == ((SettingsViewModel)parameters.BindingContext).LogoutCommand);
            Assert.IsType<LoginPage>(Application.Current.MainPage);
        }

        [Fact]
        public void Registering_links_the_employee_found_by_code_name_and_birthday()
        {
            // Starts fresh and taps the gesture bound to the login page's CreateAccountCommand to
            // reach registration.
            var app = AppHost.Start();
            ((LoginPage)app.Shown()).Tap(g => g.Command == ((LoginPage)app.Shown()).CreateAccountCommand);
            var register = Assert.IsType<RegisterPage>(app.Shown());
            register.Named<Entry>("txtEmployeeCode").Text = "00126";
            register.Named<Entry>("txtEmployeeLastName").Text = "Côté";
            register.Named<DatePicker>("BirthDayPicker").Date = new DateTime(1992, 11, 6);
            register.Named<Entry>("txtEmployeePassword").Text = "Coffrage2024";

            register.Named<Button>("ButLogin").SendClicked();
            // The birthday is one day off, 6 instead of 5 November 1992, so no employee matches
            // and the account stays unlinked.
            Assert.Equal("Aucun employé ne correspond à ces informations.", register.Named<Label>("lblMessage").Text);
            Assert.False(AppHost.Server.Find("00126").Linked);

            register.Named<DatePicker>("BirthDayPicker").Date = new DateTime(1992, 11, 5);
            register.Named<Button>("ButLogin").SendClicked();
            // With the right birthday the server links the account and stores the chosen password.
            Assert.True(AppHost.Server.Find("00126").Linked);
            Assert.Equal("Coffrage2024", AppHost.Server.Find("00126").Password);
            // The T4 comes next after registration. Once it is confirmed, a notification naming
            // news post 1 opens that post's detail page.
            var t4 = Assert.IsType<T4Page>(app.Shown());
            t4.Named<SfCheckBox>("confirmCheckbox").SendClicked();
            t4.Named<SfButton>("btnConfirm").SendClicked();
            OneSignal.Default.SendNotificationOpened(new Dictionary<string, object> { ["newsFeedId"] = "1" });
            Assert.IsType<NewsFeedDetailPage>(app.Shown());
        }

        [Fact]
        public void Forgot_password_sends_a_new_one_by_email_and_shows_where()
        {
            var app = AppHost.Start();
            ((LoginPage)app.Shown()).Tap(g => g.Command == ((LoginPage)app.Shown()).SendNewPasswordCommand);
            var forgot = Assert.IsType<ForgotPasswordPage>(app.Shown());
            // The page has a single Entry, which takes the code. The last radio button selects the
            // choice that, as the outbox shows, sends by email.
            forgot.Descendants().OfType<Entry>().Single().Text = "00123";
            forgot.Descendants().OfType<SfRadioButton>().Last().SendClicked();

            forgot.Named<Button>("btnNewPassword").SendClicked();

            var employee = AppHost.Server.Find("00123");
            // The server flags the employee as having forgotten the password and mails the new
            // one. The alert shows the address masked after its first two characters.
            Assert.True(employee.IsForgotPassword);
            Assert.Equal("Email marc.roy@example.com: " + employee.Password, AppHost.Server.Outbox.Last());
            Assert.EndsWith("ma******@example.com", Page.Alerts.Last().Message);
            Assert.IsType<LoginPage>(app.Shown());
        }

        [Fact]
        public void A_forgotten_password_is_changed_at_login_and_the_next_login_needs_the_new_one()
        {
            // The hook sets IsForgotPassword on the employee before login, so login opens
            // ChangePasswordPage.
            var change = Assert.IsType<ChangePasswordPage>(AppHost.LogIn(change: e => e.IsForgotPassword = true));
            var entries = change.Descendants().OfType<Entry>().ToList();
            // Both of the first two entries receive the same new password.
            entries[0].Text = entries[1].Text = "Nouveau2025";

            change.Named<Button>("btnChangePassword").SendClicked();

            Assert.Equal("Nouveau2025", AppHost.Server.Find("00123").Password);
            Assert.IsType<FramePage>(Application.Current.Shown());
            // The restart succeeds with the newly saved password, so the stored password was
            // replaced along with the server's.
            Assert.IsType<FramePage>(AppHost.Start(Application.PropertiesFolder).Shown());
        }

        [Fact]
        public void Birthday_consent_is_read_and_changed_on_the_server_and_the_deletion_link_opens()
        {
            var parameters = AppHost.OpenParameters();
            var consent = parameters.Named<SfSwitch>("switchNewsFeedBirthdayConsent");
            // The switch starts on, matching the consent stored on the server for this employee.
            Assert.True(consent.IsOn);

            // Turning consent off is written to the server at once, with no popup.
            consent.SendToggled();
            Assert.False(AppHost.Server.Find("00123").NewsFeedBirthdayConsent);

            // Turning it back on opens a popup first. Accepting that popup sets consent on the
            // server again and keeps the switch on.
            consent.SendToggled();
            var popup = parameters.Named<SfPopupLayout>("popupNewsFeedBirthdayConsent");
            Assert.True(popup.IsOpen);
            popup.PopupView.SendAcceptClicked();
            Assert.True(AppHost.Server.Find("00123").NewsFeedBirthdayConsent);
            Assert.True(consent.IsOn);

            // The deletion link is picked as the gesture with neither command nor parameter. It
            // opens a web form through Launcher.
            parameters.Tap(g => g.CommandParameter == null && g.Command == null);
            Assert.StartsWith("https://forms.office.com/", Launcher.Opened.Last());
        }

        [Fact]
        public void A_newer_version_shows_the_prompt_and_continue_goes_on_to_the_app()
        {
            // A first plain start creates the properties that the next start reuses. After that, a
            // newer release is published on the server.
            AppHost.Start();
            // Release 8.2.0 is newer than the app, so the iOS start shows NewVersionPage.
            AppHost.Server.Versions.Add(new VersionModel { Version = "8.2.0", Status = VersionStatusEnum.Release, News = "Horaire" });
            var app = AppHost.Start(Application.PropertiesFolder, "iOS");
            var prompt = Assert.IsType<NewVersionPage>(app.Shown());

            // Continue is the gesture with no command. It leaves the prompt for LoginPage, since
            // no user was saved by the earlier start.
            prompt.Tap(g => g.Command == null);
            var login = Assert.IsType<LoginPage>(app.Shown());

            // Connecté, le menu annonce la nouvelle version et la compte dans son badge.
            login.Named<Entry>("txtUserName").Text = "00123";
            login.Named<Entry>("txtPassword").Text = "Chantier1";
            login.Named<Button>("ButLogin").SendClicked();
            // WaitForIdle must report that the login work settled before FramePage is checked.
            Assert.True(Device.WaitForIdle());
            var frame = Assert.IsType<FramePage>(app.Shown());
            frame.Tap("5");
            var menu = frame.Descendants().OfType<MenuView>().Single();
            Assert.Equal(Properties.Resources.NewVersionAvailable, menu.Named<Label>("lblNewVersion").Text);
            Assert.Equal("10", App.ViewModel.NbMenuAlert);
        }

        [Fact]
        public void An_opened_push_notification_opens_the_post_or_the_message_it_names()
        {
            // Une session ouverte sur LoginPage, puis un démarrage avec l'utilisateur gardé : les deux suivent les notifications.
            AppHost.LogIn();
            // Reads the news area directly so the view count of post 1 can be compared before and
            // after opening it.
            var news = AppHost.Server.Area<Server.NewsData>("news");
            int views = news.Posts.Single(p => p.Id == 1).Views;

            OneSignal.Default.SendNotificationOpened(new Dictionary<string, object> { ["newsFeedId"] = "1" });
            var post = Assert.IsType<NewsFeedDetailPage>(Application.Current.Shown());
            Assert.Contains("Six nouveaux compagnons", post.Descendants().OfType<XamForms.HtmlLabel.HtmlLabel>().Single().Text);
            // Opening the post from the notification raises its view count on the server.
            Assert.True(news.Posts.Single(p => p.Id == 1).Views > views);

            var app = AppHost.Start(Application.PropertiesFolder);
            // A post notification that also carries a trainingId opens the training view on
            // training 201 rather than the post.
            OneSignal.Default.SendNotificationOpened(new Dictionary<string, object> { ["newsFeedId"] = "7", ["trainingId"] = "201" });
            var training = app.Shown().Descendants().OfType<Views.Formations.TrainingView>().Single();
            Assert.Equal(201, ((ViewModels.AxeViewModel)training.BindingContext).CurrentTraining.Id);

            // The message id is sent as an int, not a string. It opens the message detail, whose
            // single item has the expected subject.
            OneSignal.Default.SendNotificationOpened(new Dictionary<string, object> { ["messageuserid"] = 5001 });
            var message = Assert.IsType<MessageDetailPage>(app.Shown());
            Assert.Equal("Horaire des fêtes", message.Named<Syncfusion.ListView.XForms.SfListView>("listView").ItemViews.Select(v => ((ReadMessageModel)v.BindingContext).Subject).Single());

            // Un événement retiré depuis : sa page dit qu'il n'existe plus.
            OneSignal.Default.SendNotificationOpened(new Dictionary<string, object> { ["newsFeedId"] = "7", ["eventIdLink"] = "999" });
            Assert.True(((ViewModels.EventDetailViewModel)Assert.IsType<EventDetail>(app.Shown()).BindingContext).NotFound);

            // A dispatch number opens the calendar on the schedule menu at tomorrow's date.
            OneSignal.Default.SendNotificationOpened(new Dictionary<string, object> { ["dispatchnumber"] = "BT-7003" });
            var calendar = Assert.IsType<Views.Profile.Calendar.CalendarPage>(app.Shown());
            var viewModel = (CalendarViewModel)calendar.BindingContext;
            Assert.Equal(CalendarTypeEnum.Schedule, viewModel.CurrentMenu.Type);
            Assert.Equal(DateTime.Today.AddDays(1), viewModel.SelectedDate.Date);
        }

        [Fact]
        public void Menu_and_profile_badges_count_what_the_server_holds()
        {
            var frame = (FramePage)AppHost.LogIn();
            var news = AppHost.Server.Area<Server.NewsData>("news");
            var time = AppHost.Server.Area<Server.TimeData>("time");
            // Tapping tab "1" makes the app read the counters checked below.
            frame.Tap("1");
            // With no newer version published, NbMenuAlert is the count of this user's unseen
            // notifications, written as text.
            Assert.Equal(news.Notifications.Count(n => n.Username == "00123" && !n.IsView).ToString(), App.ViewModel.NbMenuAlert);
            int dispatches = App.ViewModel.NbDispatchNotRead;
            int alerts = int.Parse(App.ViewModel.NbAlert);
            Assert.True(dispatches > 0);

            // One notification is marked seen on the server, and one upcoming dispatch is marked
            // as viewed by this user.
            news.Notifications.First(n => n.Username == "00123" && !n.IsView).IsView = true;
            time.Dispatches.First(d => d.Workers.Contains("00123") && d.Date >= DateTime.Today && !d.ViewedBy.Contains("00123")).ViewedBy.Add("00123");
            // Switching to tab "5" and back to "1" makes the app read the counts again.
            frame.Tap("5");
            frame.Tap("1");

            Assert.Equal(news.Notifications.Count(n => n.Username == "00123" && !n.IsView).ToString(), App.ViewModel.NbMenuAlert);
            Assert.Equal(dispatches - 1, App.ViewModel.NbDispatchNotRead);
            Assert.Equal((alerts - 1).ToString(), App.ViewModel.NbAlert);
        }
    }
}
