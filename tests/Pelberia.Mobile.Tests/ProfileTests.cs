/*
 * xUnit tests drive the profile, cards, personal data, emergency contacts, pay stub, documents,
 * menu and profile picture screens through the in-process AppHost. Each test logs in, opens a tab
 * and fires taps, button clicks or list events. It then asserts on view models, visible controls
 * and the records kept in the host server's areas. The private helpers at the end find and fire
 * taps, poll for work the app finishes asynchronously, and render card photos with SkiaSharp.
 * Shared static settings such as CrossMedia.PhotoPath, Page.AlertReply and the VisionServiceHelper
 * endpoint and key are set by the tests, and several are reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Controls.Profile.Paystub;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.ViewModels.Profile;
using Pelberia.Mobile.Views.Menu;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Profile.CardsCertificates;
using Pelberia.Server;
using Plugin.Media;
using SkiaSharp;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.MaskedEdit;
using Syncfusion.XForms.Pickers;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static Pelberia.Mobile.Tests.AppHost;

namespace Pelberia.Mobile.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Expression-bodied, so every access calls Area again and reads what the app has stored up
        /// to that point.
        /// </summary>
        private static ProfileData Data => AppHost.Server.Area<ProfileData>("profile");

        [Fact]
        public void Cards_list_their_expiry_alerts_from_today_and_open_a_card()
        {
            var frame = AppHost.LogIn();
            // OpenProfile taps the frame's "1" target and returns the first ProfileView in the
            // tree.
            var profile = OpenProfile(frame);
            // CCQ échue et WAH dans ses 30 jours : deux alertes; SIMDUT à jour.
            Assert.Equal(2, ((ProfileTestViewModel)profile.BindingContext).CardAlertCount);

            // The tap is chosen by comparing each recognizer's command with the view model's
            // CardsSkillsCommand instance, so no text or position is involved.
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).CardsSkillsCommand);
            var page = Assert.IsType<CardsCertificatesPage>(Shown());
            var cards = ((CardsCertificatesViewModel)page.BindingContext).MyCards;
            // Per-card alert counts follow list order: the first two cards raise one alert each
            // and the third none, which adds up to the profile's count of 2 asserted above.
            Assert.Equal(new[] { 1, 1, 0 }, cards.Select(c => c.AlertCount));
            Assert.Equal(new[] { "Coffrage de murs", "Lecture de plans" }, ((CardsCertificatesViewModel)page.BindingContext).MySkills.Select(s => s.SkillName));

            // cards[1] is the card inside its 30-day window; its command opens a CardPage rather
            // than the CCQ page.
            TapInList(page, g => g.Command == cards[1].Command);
            var card = Assert.IsType<CardPage>(Shown());
            var viewModel = (CardViewModel)card.BindingContext;
            // The card view model loads Model asynchronously, so the derived flags below are only
            // read once it is set.
            WaitUntil(() => viewModel.Model != null);
            Assert.True(viewModel.WillExpireSoon);
            Assert.False(viewModel.IsExpired);
            // An expiration 20 days from today is inside the 30-day window: WillExpireSoon is true
            // and IsExpired is false.
            Assert.Equal(DateTime.Today.AddDays(20), viewModel.ExpirationDate);
        }

        [Fact]
        public void A_new_card_needs_its_photo_and_issue_date_then_is_stored_and_listed()
        {
            var frame = AppHost.LogIn();
            var profile = OpenProfile(frame);
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).CardsSkillsCommand);
            var list = (CardsCertificatesPage)Shown();
            var picker = list.Named<SfPicker>("cardPicker");
            // AvailableCards is indexed by the enum's integer value, so this only picks the WHASA4
            // entry while the list order matches CardTypeEnum.
            picker.SelectedItem = ((CardsCertificatesViewModel)list.BindingContext).AvailableCards[(int)CardTypeEnum.WHASA4];
            // Confirming the picker navigates to a new CardPage for the chosen type.
            picker.SendOkButtonClicked();
            var card = Assert.IsType<CardPage>(Shown());
            WaitUntil(() => ((CardViewModel)card.BindingContext).Model != null);

            // L'appareil photo annulé rend la page, sans son indicateur d'occupation.
            CrossMedia.PhotoPath = null;
            card.Tap("0");
            // With no photo path the capture yields nothing. The tap is repeated until aiLayout,
            // the busy indicator, is hidden again.
            RetapUntil(() => card.Tap("0"), () => !card.Named<View>("aiLayout").IsVisible);

            // The next capture returns this rendered PNG, whose bytes are compared with the stored
            // image below.
            CrossMedia.PhotoPath = DrawCard("WHASA4", "No 4455-21");
            card.Tap("0");
            // HasFrontPicture turns true only once the captured photo has been accepted by the
            // page.
            RetapUntil(() => card.Tap("0"), () => ((CardViewModel)card.BindingContext).HasFrontPicture);
            // Sans date d'émission, la page garde son bouton Enregistrer éteint.
            Assert.False(card.Named<SfButton>("btnSave").IsEnabled);

            var datepicker = card.Named<SfDatePicker>("datepicker");
            // Index 1 selects the second view in tree order whose recognizer carries parameter
            // "0"; that tap opens the date picker, as the next assertion shows.
            TapNth(card, g => Equals(g.CommandParameter, "0"), 1);
            Assert.True(datepicker.IsOpen);
            // An issue date 40 days in the past.
            datepicker.Date = DateTime.Today.AddDays(-40);
            // Tapping the second tappable view in the picker footer applies the date, which is
            // what enables btnSave.
            TapNth(datepicker.FooterView, g => true, 1);
            Assert.True(card.Named<SfButton>("btnSave").IsEnabled);
            card.Named<SfButton>("btnSave").SendClicked();

            Assert.IsType<CardsCertificatesPage>(Shown());
            var stored = Data.Cards.Single(c => c.Username == "00123" && c.CardType == CardTypeEnum.WHASA4);
            // The issue date is stored as a date key. The CCQ test shows the format, with
            // 2028-06-30 stored as 20280630.
            Assert.Equal(DateTimeHelper.ConvertToDateKey(DateTime.Today.AddDays(-40)), stored.IssueDateKey);
            // The stored front image must equal the file byte for byte, so the page keeps the
            // captured bytes unchanged.
            Assert.Equal(File.ReadAllBytes(CrossMedia.PhotoPath), stored.FrontCardImage);
            // SendAppearing makes the list reload its cards. Four means the three cards listed
            // before plus the new WHASA4 card.
            list.SendAppearing();
            Assert.Equal(4, ((CardsCertificatesViewModel)list.BindingContext).MyCards.Count);
        }

        [Fact]
        public void The_CCQ_card_photo_is_read_its_due_date_shown_and_the_card_saved()
        {
            var frame = AppHost.LogIn();
            // The vision helper is pointed at the host's own API base address, with its trailing
            // slash removed, and given a test key. The finally block clears both so that later
            // tests do not call recognition.
            VisionServiceHelper.Endpoint = App.ApiBaseAddress.TrimEnd('/');
            VisionServiceHelper.Key = "cle-de-test";
            try
            {
                var profile = OpenProfile(frame);
                profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).CardsSkillsCommand);
                // MyCards[0] is the CCQ card, whose command opens a CcqCardPage.
                TapInList(Shown(), g => g.Command == ((CardsCertificatesViewModel)Shown().BindingContext).MyCards[0].Command);
                var ccq = Assert.IsType<CcqCardPage>(Shown());

                // The rendered card holds the labelled due date that recognition must find; the
                // other test feeds a date with no label in front of it.
                CrossMedia.PhotoPath = DrawCard("CARTE CCQ", "123456789012", "ÉCHÉANCE", "*2028-06-30*");
                // The first tappable view of the CCQ page opens the picture page with the captured
                // photo.
                ccq.Tap(g => true);
                var page = Assert.IsType<CCQCardPicturePage>(Shown());
                var save = page.Descendants().OfType<SfButton>().Single();
                // Save turns enabled only once a due date has been extracted. The other CCQ test
                // shows it staying disabled when none is found, and 120 seconds covers the
                // recognition round trip.
                WaitUntil(() => save.IsEnabled, 120);
                Assert.Equal(new DateTime(2028, 6, 30), ((CCQCardPictureViewModel)page.BindingContext).ExpirationDate);
                // The extracted date is displayed as yyyy-MM-dd text.
                Assert.Contains(page.Descendants().OfType<Label>(), l => l.Text == "2028-06-30");

                save.SendClicked();
                Assert.IsType<CcqCardPage>(Shown());
                var stored = Data.Cards.Single(c => c.Username == "00123" && c.CardType == CardTypeEnum.CCQ);
                // Both the confirmed and the recognised expiration keys are stored, together with
                // the raw recognised front text.
                Assert.Equal(20280630, stored.ExpirationDateKey);
                Assert.Equal(20280630, stored.OcrExpirationDateKey);
                Assert.Contains("123456789012", stored.OcrFrontText);
                // A newly saved CCQ card is stored as NotApprove, pending approval.
                Assert.Equal(CardStatusEnum.NotApprove, stored.Status);

                // La page ouverte avec une photo déjà prise la lit, montre sa date et la garde de même.
                var photo = DrawCard("CARTE CCQ", "ÉCHÉANCE", "*2029-01-31*");
                // This builds the page directly from a MediaFile, the constructor path whose
                // validation and recognition run queued on the main thread.
                var withPhoto = new CCQCardPicturePage(new Plugin.Media.Abstractions.MediaFile(photo));
                // The push is not awaited; the wait below covers its effects.
                ccq.Navigation.PushModalAsync(withPhoto);
                save = withPhoto.Descendants().OfType<SfButton>().Single();
                // Waits for both effects of the constructor's accepted branch: the image source is
                // set and a due date has enabled Save.
                WaitUntil(() => save.IsEnabled && withPhoto.Descendants().OfType<Image>().Single().Source != null, 120);
                Assert.Contains(withPhoto.Descendants().OfType<Label>(), l => l.Text == "2029-01-31");
                save.SendClicked();
                stored = Data.Cards.Single(c => c.Username == "00123" && c.CardType == CardTypeEnum.CCQ);
                Assert.Equal(20290131, stored.ExpirationDateKey);
                // The stored front image equals the file bytes copied into request.CCQCardImage by
                // the constructor.
                Assert.Equal(File.ReadAllBytes(photo), stored.FrontCardImage);
                // La page de la carte relit en arrière-plan la carte gardée : le test attend de la voir, comme l'utilisateur.
                WaitUntil(() => ((CCQCardViewModel)ccq.BindingContext).Model?.ExpirationDateKey == 20290131);
            }
            finally
            {
                // Cleared even on failure so that the static endpoint and key do not leak into
                // other tests.
                VisionServiceHelper.Endpoint = null;
                VisionServiceHelper.Key = null;
            }
        }

        [Fact]
        public void Personal_data_changes_are_sent_and_the_sweater_size_stored()
        {
            var frame = AppHost.LogIn();
            var profile = OpenProfile(frame);
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).PersonalDataModificationCommand);
            var page = Assert.IsType<PersonalDataModificationPage>(Shown());
            // The address field is prefilled from the logged-in employee's record.
            Assert.Equal("12 rue des Érables", page.Named<Entry>("txtAddress").Text);

            page.Named<Entry>("txtAddress").Text = "45 boul. Saint-Martin";
            // Every alert shown while sending is answered with its accept button, which confirms
            // the send.
            Page.AlertReply = alert => alert.Accept;
            try
            {
                page.Named<SfButton>("btnSend").SendClicked();
            }
            finally
            {
                // Reset so that later alerts in any test are no longer accepted automatically.
                Page.AlertReply = null;
            }

            // Single also proves that exactly one request was recorded.
            var sent = Data.PersonalDataRequests.Single();
            Assert.Equal("00123", sent.Username);
            // A changed field is sent with both its label and its value wrapped in bold red spans,
            // while unchanged fields such as the city stay as plain "Label: value".
            Assert.Contains("<b><span style=\"color: red\">Adresse</span></b>: <b><span style=\"color: red\">45 boul. Saint-Martin</span></b>", sent.Message);
            Assert.Contains("Ville: Laval", sent.Message);

            // After sending, the app returns to the FramePage.
            Assert.IsType<Views.FramePage>(Shown());
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).PersonalDataModificationCommand);
            page = (PersonalDataModificationPage)Shown();
            // Tapping the sweater size label opens its picker.
            TapOn(page.Named<Label>("lblSweaterSize"));
            var picker = page.Named<SfPicker>("sweaterSizePicker");
            Assert.True(picker.IsOpen);
            picker.SelectedItem = ((IEnumerable<SweaterSizeModel>)picker.ItemsSource).Single(s => s.Name == "G");
            picker.SendOkButtonClicked();
            Assert.Equal("G", page.Named<Label>("lblSweaterSize").Text);
            page.Named<SfButton>("btnSendOther").SendClicked();
            // The server stores the id of the picked size, 3 for "G", on the employee record.
            Assert.Equal(3, AppHost.Server.Find("00123").SweaterSizeId);
        }

        [Fact]
        public void Emergency_contacts_are_listed_changed_and_sent()
        {
            var frame = AppHost.LogIn();
            var profile = OpenProfile(frame);
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).PersonalDataModificationCommand);
            // The label is found by its resource text looked up by key, so the test follows the
            // current culture's wording.
            TapOn(Shown().Descendants().OfType<Label>().Single(l => l.Text == Properties.Resources.ResourceManager.GetString("EmergencyContacts")));
            var page = Assert.IsType<EmergencyContactsPage>(Shown());
            var viewModel = (EmergencyContactsViewModel)page.BindingContext;
            var list = page.Descendants().OfType<SfListView>().Single();
            // The contacts are listed in their server order.
            Assert.Equal(new[] { "Annie", "Gilles" }, viewModel.ModifiedContacts.Select(c => c.FirstName));

            // Modifier Gilles : son téléphone à la maison vidé, un cellulaire ajouté; le prénom reste sans erreur.
            list.SendSwipeStarted(1);
            // A 100-unit swipe on row 1 reveals that row's SwipeView. There, index 0 is the edit
            // action used next and index 1 is the delete action used further down.
            list.SendSwipeEnded(1, 100);
            TapNth(list.SwipeView, g => true, 0);
            var popup = page.Descendants().OfType<SfPopupLayout>().Single();
            Assert.True(popup.IsOpen);
            // This creates a fresh instance of the popup's content template. Its entries show the
            // contact being edited, as the first-name check proves.
            var form = (View)popup.PopupView.ContentTemplate.CreateContent();
            var entries = form.Descendants().OfType<Entry>().ToList();
            // Entry positions carry the meaning here: 0 first name, 1 last name, 3 home phone, 4
            // cell. Setting the cell before clearing the home phone keeps at least one number
            // filled.
            entries[4].Text = "5145550199";
            entries[3].Text = "";
            Assert.False(viewModel.FirstNameError);
            Assert.Equal("Gilles", entries[0].Text);
            form.Descendants().OfType<SfButton>().Single().SendClicked();
            // A valid form closes the popup when its button is clicked.
            Assert.False(popup.IsOpen);

            // Lise ajoutée, Annie supprimée : leurs blocs gardent les libellés simples.
            page.Tap(g => IsHandler(g, "Adding_OnTapped"));
            form = (View)popup.PopupView.ContentTemplate.CreateContent();
            entries = form.Descendants().OfType<Entry>().ToList();
            (entries[0].Text, entries[1].Text, entries[4].Text) = ("Lise", "Roy", "5145550177");
            form.Descendants().OfType<SfButton>().Single().SendClicked();
            list.SendSwipeStarted(0);
            list.SendSwipeEnded(0, 100);
            Page.AlertReply = alert => alert.Accept;
            // Deleting asks for confirmation, which AlertReply accepts; it is cleared right after
            // so that only this alert is answered.
            TapNth(list.SwipeView, g => true, 1);
            Page.AlertReply = null;
            Assert.Equal(new[] { "Gilles", "Lise" }, viewModel.ModifiedContacts.Select(c => c.FirstName));

            // The send button is the last SfButton in the page tree.
            page.Descendants().OfType<SfButton>().Last().SendClicked();
            var sent = Data.EmergencyContactRequests.Single();
            Assert.Equal("00123", sent.Username);
            // The changed cell number is highlighted, while the added contact's number appears in
            // plain form.
            Assert.Contains("MODIFI", sent.Message);
            Assert.Contains("<b><span style=\"color: red\">Cellulaire</span></b>: <b><span style=\"color: red\">5145550199</span></b>", sent.Message);
            Assert.Contains("Cellulaire: 5145550177", sent.Message);
            Assert.Contains("Cellulaire: 5145550190", sent.Message);
            // Page.Alerts keeps every alert shown, so the success message can be checked after the
            // fact.
            Assert.Contains(Page.Alerts, a => a.Message == Properties.Resources.YourEmergencyContactsHasBeenSentSuccessfully);
        }

        [Fact]
        public void Pay_stubs_of_a_day_are_listed_opened_and_sent_by_email()
        {
            // Un employé de bureau : son calendrier s'ouvre sur les talons de paie.
            var frame = LogIn(change: e => e.JobCategoryIsSite = false);
            var profile = OpenProfile(frame);
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).CalendarMenuCommand);
            var calendar = Assert.IsType<Views.Profile.Calendar.CalendarPage>(Shown());
            var paystub = calendar.Descendants().OfType<PaystubView>().Single();
            var viewModel = (PayStubViewModel)paystub.BindingContext;
            // Only stub 501 belongs to today.
            Assert.Equal(new[] { 501 }, viewModel.PayStubs.Select(p => p.Id));
            var week = (CalendarViewModel)calendar.BindingContext;
            // Of the seven day slots in the shown week, only today has data.
            Assert.Equal(new[] { DateTime.Today }, new[] { week.Sunday, week.Monday, week.Tuesday, week.Wednesday, week.Thursday, week.Friday, week.Saturday }
                .Where(d => d.HasData).Select(d => d.Date.Date));

            // The row tap whose parameter is a string opens the stub as a PDF inside the view.
            TapInList(paystub, g => g.CommandParameter is string);
            Assert.True(viewModel.ShowPdf);
            var pdf = paystub.Named<SfPdfViewer>("pdfViewerControl");
            // The viewer's stream is a MemoryStream holding exactly the base64-decoded stored stub
            // file.
            Assert.Equal(Convert.FromBase64String(Data.PayStubs.Single(p => p.Id == 501).StubFile), ((MemoryStream)pdf.InputFileStream).ToArray());

            // A parameter equal to the stub id (501) triggers sending that stub by email.
            TapInList(paystub, g => Equals(g.CommandParameter, 501));
            // The send completes asynchronously, so the test polls for the success alert.
            WaitUntil(() => Page.Alerts.Any(a => a.Message == Properties.Resources.YourPayStubHasBeenSentSuccessfully));
            // The outbox line names the stub id and ends with the employee's personal email
            // address.
            Assert.Contains(AppHost.Server.Outbox, m => m.StartsWith("paystub 501 ") && m.EndsWith("marc.roy@example.com"));

            // Deux semaines plus tôt : le talon de ce jour-là.
            calendar.Tap(g => IsHandler(g, "PreviousWeek_OnTapped"));
            // Two PreviousWeek taps move the calendar back 14 days, which puts the earlier stub's
            // day in view.
            calendar.Tap(g => IsHandler(g, "PreviousWeek_OnTapped"));
            // Selecting that day replaces the PaystubView, so it is looked up again.
            calendar.Tap(g => g.CommandParameter is DayModel d && d.Date.Date == DateTime.Today.AddDays(-14));
            paystub = calendar.Descendants().OfType<PaystubView>().Single();
            Assert.Equal(new[] { 502 }, ((PayStubViewModel)paystub.BindingContext).PayStubs.Select(p => p.Id));
        }

        [Fact]
        public void Documents_are_browsed_by_location_and_opened_from_their_link_with_the_open_logged()
        {
            // OpenMenu taps the frame's "5" target and returns the first MenuView.
            var menu = OpenMenu(AppHost.LogIn());
            menu.Tap(g => g.Command == ((MenuViewModel)menu.BindingContext).DocumentsCommand);
            var page = Assert.IsType<DocumentsPage>(Shown());
            var viewModel = (DocumentsViewModel)page.BindingContext;
            // Document locations are listed in their server order.
            Assert.Equal(new[] { "Santé et sécurité", "Ressources humaines" }, viewModel.Locations.Select(l => l.Name));

            page.Named<SfListView>("lstLocations").SendItemTapped(viewModel.Locations[0]);
            // Opening a location sets the main page busy while its documents load.
            WaitUntil(() => !Application.Current.MainPage.IsBusy);
            Assert.Equal(new[] { "Guide SST chantier.pdf", "Procédure de coffrage.pdf" }, viewModel.Documents.Select(d => d.FileName));

            // La recherche porte sur le nom et sur les étiquettes (« béton » n'est que dans celles du coffrage).
            page.Named<Entry>("searchEntry").Text = "béton";
            // DisplayItems holds the rows left after the search filter has been applied.
            var shown = page.Named<SfListView>("listView").DataSource.DisplayItems.Cast<SharePointDocumentModel>().ToList();
            Assert.Equal(new[] { "doc-coffrage" }, shown.Select(d => d.UniqueId));

            page.Named<SfListView>("listView").SendItemTapped(shown[0]);
            // The PDF viewer page opens asynchronously after the tap.
            WaitUntil(() => Shown() is Views.Profile.PayStub.PdfViewerPage);
            Assert.Equal(Convert.FromBase64String(Data.Documents.Single(d => d.UniqueId == "doc-coffrage").File),
                ((MemoryStream)Shown().Descendants().OfType<SfPdfViewer>().Single().InputFileStream).ToArray());
            // Opening the document writes exactly one log entry, holding the user, the document id
            // and its file name.
            var log = Data.DocumentLogs.Single();
            Assert.Equal(("00123", "doc-coffrage", "Procédure de coffrage.pdf"), (log.Username, log.DocumentUniqueId, log.DocumentName));
        }

        [Fact]
        public void Faq_curfew_letter_and_office_contacts_open_their_links_calls_and_mails()
        {
            var menu = OpenMenu(AppHost.LogIn());
            var viewModel = (MenuViewModel)menu.BindingContext;
            menu.Tap(g => g.Command == viewModel.FaqCommand);
            var faq = Assert.IsType<FaqPage>(Shown());
            var categories = (IEnumerable<FaqCategoryModel>)faq.Named<SfListView>("lstCategories").ItemsSource;
            // Tapping the first FAQ category opens its FaqSubPage.
            faq.Named<SfListView>("lstCategories").SendItemTapped(categories.First());
            var sub = Assert.IsType<FaqSubPage>(Shown());
            TapOn(sub.Descendants().OfType<Label>().Single(l => l.Text == "https://www.company.example/paie"));
            // Launcher.Opened records each URI the app asks to open, in order.
            Assert.Equal("https://www.company.example/paie", Launcher.Opened.Last());
            Application.Current.MainPage.Navigation.PopModalAsync();
            // Two pops close the sub page and then the FAQ page.
            Application.Current.MainPage.Navigation.PopModalAsync();

            menu.Tap(g => g.Command == viewModel.CurfewLetterCommand);
            var letter = Shown().Descendants().OfType<XamForms.HtmlLabel.HtmlLabel>().Single().Text;
            // The letter shown equals HtmlHelper.CompleteHtml applied to the stored letter with
            // argument 12.
            Assert.Equal(HtmlHelper.CompleteHtml(Data.CurfewLetter, 12), letter);
            Application.Current.MainPage.Navigation.PopModalAsync();

            menu.Tap(g => g.Command == viewModel.OfficeContactCommand);
            var contacts = Assert.IsType<Views.Contact.OfficeContactPage>(Shown());
            // Contacts appear in this order as LAST, First names.
            Assert.Equal(new[] { "BERGERON, Nathalie", "LAVOIE, Olivier", "PELLETIER, Karine" },
                contacts.Descendants().OfType<SfListView>().Single().ItemViews.Select(v => ((ContactModel)v.BindingContext).CompleteName));
            TapInList(contacts, g => Equals(g.CommandParameter, "514-555-0131"));
            TapInList(contacts, g => Equals(g.CommandParameter, "rh@company.example"));
            // The dashed phone parameter becomes a tel: URI without its dashes, and the address
            // becomes a mailto: URI.
            Assert.Equal(new[] { "tel:5145550131", "mailto:rh@company.example" }, Launcher.Opened.TakeLast(2));
        }

        [Fact]
        public void A_profile_picture_from_the_camera_is_stored_and_shown()
        {
            var profile = OpenProfile(AppHost.LogIn());
            var viewModel = (ProfileTestViewModel)profile.BindingContext;
            Assert.False(viewModel.HasProfilePicture);
            CrossMedia.PhotoPath = DrawCard("Marc Roy");

            // The profile view's handler TapGestureRecognizer_OnTapped opens the picture page.
            profile.Tap(g => IsHandler(g, "TapGestureRecognizer_OnTapped"));
            var page = Assert.IsType<ProfilePicturePage>(Shown());
            var save = page.Named<Label>("lblSave");
            // The page's only SfButton captures the photo; it is clicked again until lblSave
            // appears.
            RetapUntil(() => page.Descendants().OfType<SfButton>().Single().SendClicked(), () => save.IsVisible);
            TapOn(save);

            Assert.IsNotType<ProfilePicturePage>(Shown());
            // The stored picture equals the file bytes, and the server flag, the view model and
            // the visible URI image all reflect it.
            Assert.Equal(File.ReadAllBytes(CrossMedia.PhotoPath), Data.ProfilePictures["00123"]);
            Assert.True(AppHost.Server.Find("00123").HasProfilePicture);
            Assert.True(viewModel.HasProfilePicture);
            Assert.True(profile.Descendants().OfType<Image>().Single(i => i.Source is UriImageSource).IsVisible);
        }

        [Fact]
        public void The_QR_code_carries_the_user_and_an_office_employee_sees_the_immediate_superior()
        {
            // An admin job category makes the profile show the immediate superior.
            var profile = OpenProfile(LogIn(change: e => e.JobCategoryIsAdmin = true));
            var viewModel = (ProfileTestViewModel)profile.BindingContext;
            Assert.True(viewModel.ShowImmediateSuperior);
            Assert.Equal("Julie Tremblay", viewModel.ImmediateSuperior);
            Assert.Contains(profile.Descendants().OfType<Label>(), l => l.Text == "Julie Tremblay" && l.IsVisible);

            profile.Tap(g => g.Command == viewModel.QrCodeCommand);
            // The QR page puts its JSON payload in the label with AutomationId QrCodeContent, and
            // it is parsed back into QrCodeInfoModel.
            var content = Shown().Descendants().OfType<Label>().Single(l => l.AutomationId == "QrCodeContent").Text;
            var info = Newtonsoft.Json.JsonConvert.DeserializeObject<QrCodeInfoModel>(content);
            Assert.Equal(("00123", "Marc", "Roy"), (info.Username, info.FirstName, info.LastName));
        }

        [Fact]
        public void A_rejected_card_is_an_alert_whatever_its_date_and_shows_its_reason()
        {
            // Logs in as a second employee whose only card is a rejected CCQ card.
            var profile = OpenProfile(AppHost.LogIn("00124", "Contremaitre1"));
            // The count is 1 even though the card is up to date, because a rejection counts as an
            // alert.
            Assert.Equal(1, ((ProfileTestViewModel)profile.BindingContext).CardAlertCount);
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).CardsSkillsCommand);
            TapInList(Shown(), g => g.Command == ((CardsCertificatesViewModel)Shown().BindingContext).MyCards.Single().Command);
            var ccq = Assert.IsType<CcqCardPage>(Shown());
            var viewModel = (CCQCardViewModel)ccq.BindingContext;
            WaitUntil(() => viewModel.Model != null);
            Assert.True(viewModel.IsReject);
            // IsReject and IsUpToDate are both true, so a rejection does not depend on the date.
            Assert.True(viewModel.IsUpToDate);
            // The rejection reason is shown as a label.
            Assert.Contains(ccq.Descendants().OfType<Label>(), l => l.Text == "Photo illisible");
        }

        [Fact]
        public void A_CCQ_photo_without_a_due_date_label_leaves_the_date_to_the_user()
        {
            var frame = AppHost.LogIn();
            VisionServiceHelper.Endpoint = App.ApiBaseAddress.TrimEnd('/');
            VisionServiceHelper.Key = "cle-de-test";
            try
            {
                var profile = OpenProfile(frame);
                profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).CardsSkillsCommand);
                TapInList(Shown(), g => g.Command == ((CardsCertificatesViewModel)Shown().BindingContext).MyCards[0].Command);
                // La date lue sans étiquette TAILLE, YEUX ou ÉCHÉANCE avant elle n'est pas prise.
                CrossMedia.PhotoPath = DrawCard("CARTE CCQ", "*2028-06-30*", "ECHEANCE");
                // The first tappable view of the CCQ page opens the picture page.
                Shown().Tap(g => true);
                var page = Assert.IsType<CCQCardPicturePage>(Shown());
                // aiLayout is a private field, so it is read through reflection to watch the busy
                // indicator.
                var busy = (StackLayout)typeof(CCQCardPicturePage).GetField("aiLayout", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page);
                // Exactly one recognition call and a hidden indicator mean the photo has been
                // fully processed.
                WaitUntil(() => AppHost.Server.Area<VisionData>("vision").Operations.Count == 1 && !busy.IsVisible, 120);
                Assert.Null(((CCQCardPictureViewModel)page.BindingContext).ExpirationDate);
                Assert.False(page.Descendants().OfType<SfButton>().Single().IsEnabled);
                // With no due date found and Save disabled, the stored card keeps its earlier
                // date, 10 days in the past.
                Assert.Equal(DateTimeHelper.ConvertToDateKey(DateTime.Today.AddDays(-10)), Data.Cards.Single(c => c.Username == "00123" && c.CardType == CardTypeEnum.CCQ).ExpirationDateKey);
            }
            finally
            {
                VisionServiceHelper.Endpoint = null;
                VisionServiceHelper.Key = null;
            }
        }

        [Fact]
        public void Personal_data_refuses_a_bad_hiring_date_and_a_bad_store_email()
        {
            var profile = OpenProfile(AppHost.LogIn());
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).PersonalDataModificationCommand);
            var page = (PersonalDataModificationPage)Shown();

            // 31 February passes the mask but is not a real date, so sending gives the InvalidDate
            // alert and records no request.
            page.Named<SfMaskedEdit>("txtHiringDate").Text = "31-02-2015";
            page.Named<SfButton>("btnSend").SendClicked();
            Assert.Equal(Properties.Resources.InvalidDate, Page.Alerts.Last().Message);
            Assert.Empty(Data.PersonalDataRequests);

            // An address without "@" gives InvalidEmailFormat and leaves StoreEmail null; the
            // valid address below is stored as typed.
            page.Named<Entry>("txtStoreEmail").Text = "magasin.example.com";
            page.Named<SfButton>("btnSsaveStoreEmail").SendClicked();
            Assert.Equal(Properties.Resources.InvalidEmailFormat, Page.Alerts.Last().Message);
            Assert.Null(AppHost.Server.Find("00123").StoreEmail);
            page.Named<Entry>("txtStoreEmail").Text = "magasin@company.example";
            page.Named<SfButton>("btnSsaveStoreEmail").SendClicked();
            Assert.Equal("magasin@company.example", AppHost.Server.Find("00123").StoreEmail);
        }

        [Fact]
        public void An_emergency_contact_needs_its_names_and_a_phone_and_a_pay_stub_mail_needs_a_personal_email()
        {
            var frame = LogIn(change: e =>
            {
                // No personal email and a non-site category: the pay stub view appears, but
                // mailing has nowhere to go.
                e.PersonelEmail = null;
                e.JobCategoryIsSite = false;
            });
            var profile = OpenProfile(frame);
            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).PersonalDataModificationCommand);
            TapOn(Shown().Descendants().OfType<Label>().Single(l => l.Text == Properties.Resources.ResourceManager.GetString("EmergencyContacts")));
            var page = (EmergencyContactsPage)Shown();
            var viewModel = (EmergencyContactsViewModel)page.BindingContext;
            page.Tap(g => IsHandler(g, "Adding_OnTapped"));
            var form = (View)page.Descendants().OfType<SfPopupLayout>().Single().PopupView.ContentTemplate.CreateContent();
            // Only the first name is filled, leaving the last name and every phone empty.
            form.Descendants().OfType<Entry>().First().Text = "Lise";
            form.Descendants().OfType<SfButton>().Single().SendClicked();
            // Both rules fire together: the last name is flagged and the missing-phone alert is
            // shown. No contact is added and nothing counts as modified.
            Assert.True(viewModel.LastNameError);
            Assert.Equal(Properties.Resources.AtLeastOnePhoneNumberMustBeFilled, Page.Alerts.Last().Message);
            Assert.Equal(2, viewModel.ModifiedContacts.Count);
            Assert.False(viewModel.HasModification);
            Application.Current.MainPage.Navigation.PopModalAsync();
            // Two pops close the contacts page and the personal data page.
            Application.Current.MainPage.Navigation.PopModalAsync();

            profile.Tap(g => g.Command == ((ProfileTestViewModel)profile.BindingContext).CalendarMenuCommand);
            var calendar = (Views.Profile.Calendar.CalendarPage)Shown();
            var paystub = calendar.Descendants().OfType<PaystubView>().Single();
            // Accepts the alert about the missing personal email, which leads to the personal data
            // page asserted below.
            Page.AlertReply = alert => alert.Accept;
            try
            {
                TapInList(paystub, g => Equals(g.CommandParameter, 501));
            }
            finally
            {
                Page.AlertReply = null;
            }

            Assert.Equal(Properties.Resources.YouDontHavePersonnalEmail, Page.Alerts.Last().Message);
            Assert.IsType<PersonalDataModificationPage>(Shown());
            // No pay stub mail reaches the outbox.
            Assert.DoesNotContain(AppHost.Server.Outbox, m => m.StartsWith("paystub"));
        }

        private static MenuView OpenMenu(Page frame)
        {
            // The "5" target opens the menu, and the first MenuView in the tree is returned.
            frame.Tap("5");
            return frame.Descendants().OfType<MenuView>().First();
        }

        private static ProfileView OpenProfile(Page frame)
        {
            frame.Tap("1");
            return frame.Descendants().OfType<ProfileView>().First();
        }

        // Touche la n-ième vue (dans l'ordre de l'arbre) dont un TapGestureRecognizer répond au filtre.
        private static void TapNth(Element root, Func<TapGestureRecognizer, bool> which, int index)
        {
            // ElementAt throws when fewer than index + 1 views match. Within the chosen view, the
            // first recognizer that passes the filter is fired.
            var view = root.Descendants().OfType<View>().Where(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(which)).ElementAt(index);
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First(which).SendTapped(view);
        }

        // Touche, dans les lignes qu'une liste a bâties, la vue dont un TapGestureRecognizer répond au filtre.
        private static void TapInList(Element root, Func<TapGestureRecognizer, bool> which)
        {
            // Only rows the list has actually built (ItemViews) are searched; First throws when no
            // row view matches.
            var view = root.Descendants().OfType<SfListView>().SelectMany(l => l.ItemViews).SelectMany(v => v.Descendants()).OfType<View>()
                .First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(which));
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First(which).SendTapped(view);
        }

        /// <summary>
        /// The page currently on top, as reported by the host application.
        /// </summary>
        private static Page Shown() => Application.Current.Shown();

        // Ce que l'app lance en tâche de fond (Task.Run) finit sur le fil principal du stand-in : on attend son effet.
        private static void WaitUntil(Func<bool> condition, int seconds = 10)
        {
            // The condition is checked before the deadline, so a condition already met never times
            // out. Otherwise it polls every 50 ms and fails after the given seconds (10 by
            // default).
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Thread.Sleep(50);
            }
        }

        // Le stand-in n'a pas de fil principal : ce qu'une page confie au fil principal (BeginInvokeOnMainThread) depuis une
        // tâche de fond peut courir avant la fin du gestionnaire ou du constructeur qui l'a lancé (verrou isTapped encore pris,
        // libellé remis invisible ensuite) et rester sans effet. L'utilisateur retouche alors, comme ici.
        private static void RetapUntil(Action tap, Func<bool> done)
        {
            // Up to five rounds, each waiting up to 2 s for done before tapping again. For
            // example, if done turns true 3 s in, the first round times out and taps, and the
            // second round returns.
            for (int i = 0; i < 5; i++)
            {
                var end = DateTime.UtcNow.AddSeconds(2);
                while (!done() && DateTime.UtcNow < end)
                {
                    Thread.Sleep(50);
                }

                if (done())
                {
                    return;
                }

                tap();
            }

            // Fails if the fifth tap also had no effect.
            Assert.True(done(), "timed out");
        }

        // La photo que l'appareil photo stand-in rend : une carte blanche avec ses lignes de texte noir.
        private static string DrawCard(params string[] lines)
        {
            // The card is 800 pixels wide, with 120 pixels plus 90 per line of height; three lines
            // give 390.
            using var surface = SKSurface.Create(new SKImageInfo(800, 120 + lines.Length * 90));
            surface.Canvas.Clear(SKColors.White);
            using var font = new SKFont(SKTypeface.Default, 36);
            using var paint = new SKPaint { Color = SKColors.Black, IsAntialias = true };
            for (int i = 0; i < lines.Length; i++)
            {
                // Lines are drawn at x 40 on baselines 90 pixels apart starting at 80, in a
                // 36-point font.
                surface.Canvas.DrawText(lines[i], 40, 80 + i * 90, font, paint);
            }

            // Each call uses a new temporary directory, so the paths stay distinct even though
            // every file is named card.png.
            string path = Path.Combine(Directory.CreateTempSubdirectory("pelberia-photo-").FullName, "card.png");
            using var data = surface.Snapshot().Encode(SKEncodedImageFormat.Png, 100);
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }
    }
}
