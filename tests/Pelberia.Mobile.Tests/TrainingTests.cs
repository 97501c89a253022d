/*
 * Exercises trainings, exams, points, rankings, statistics and profile experience from the
 * logged-in app, checking both the view models and the server's "training" and "news" data areas.
 * The helpers build on one another. OpenTrainings logs in and opens tab "2". OpenContent follows
 * it through category, sub-category and training down to one content and returns the shown
 * FormationDetail. OpenPoints opens the points page from the same tab. StartExam and Answer drive
 * an ExamPage, and Logs reads the server's view and exam records for one content. Page.AlertReply
 * is set before actions that ask for confirmation and cleared afterwards, because it is static and
 * would carry over into later alerts.
 */
using System;
using System.Linq;
using System.Threading;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Training;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views;
using Pelberia.Mobile.Views.Formations;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Profile.Points;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class TrainingTests
    {
        [Fact]
        public void Axes_show_progress_then_sub_categories_trainings_and_contents()
        {
            var (_, view, model) = OpenTrainings();
            // The five axis values are read from the view model as soon as the trainings tab
            // opens, and each of the last three is -1.
            Assert.Equal(new[] { 33, 0, -1, -1, -1 }, new[] { model.Axe1, model.Axe2, model.Axe3, model.Axe4, model.Axe5 });

            // CommandParameter is an object, so the boxed enum is compared with Equals. The ==
            // operator would compare references and never match.
            view.Tap(g => Equals(g.CommandParameter, CategoryEnum.HealthSecurity));
            Assert.Equal(new[] { "Travail en hauteur 33", "Équipements de protection -1" }, model.SubCategories.Select(s => s.Category.CategoryName + " " + s.Percent));

            // Each tap fills the next level's list, so the first sub-category must be tapped
            // before Trainings is read.
            view.Named<SfListView>("SubCategoryListView").SendItemTapped(model.SubCategories[0]);
            Assert.Equal(new[] { "Harnais de sécurité 0", "Échafaudages 100" }, model.Trainings.Select(t => t.Training.Name + " " + t.Percent));

            view.Named<SfListView>("TrainingListView").SendItemTapped(model.Trainings[0]);
            Assert.True(model.IsVisibleContentList);
            // Each content is shown as name, percent and possibility points. The document content
            // carries -1 and 0 where the others carry 0 and a point count.
            Assert.Equal(new[] { "Ajuster son harnais 0 17", "Fiche d'inspection du harnais -1 0", "Points d'ancrage 0 14" },
                model.Contents.Select(c => c.Content.Name + " " + c.Percent + " " + c.PossibilityPoints));
        }

        [Fact]
        public void Opening_a_video_content_shows_it_and_logs_the_view_to_its_end()
        {
            var (_, detail, _) = OpenContent(0);
            Assert.Equal("Ajuster son harnais", ((ContentViewModel)detail.BindingContext).ContentModel.Name);
            Assert.Contains(detail.Descendants().OfType<Label>(), l => l.Text == "Comment enfiler et ajuster un harnais antichute.");
            var player = detail.Named<UXDivers.Grial.VideoPlayer>("VideoPlayer");
            Assert.Equal("https://videos.example/harnais.mp4", player.Source);
            // Opening the content creates exactly one record for content 1001, and that record is
            // not yet marked as completed.
            var log = Assert.Single(Logs(1001));
            Assert.False(log.CompletedView);

            // Position equal to Duration plus the Ended event stands for a video played to the
            // end. Closing the detail then stores TotalContent as the ticks of three minutes: 3 ×
            // 60 × 10,000,000 = 1,800,000,000.
            player.Duration = player.Position = TimeSpan.FromMinutes(3);
            player.SendEnded();
            detail.Tap(g => true);

            Assert.True(log.CompletedView);
            Assert.Equal(TimeSpan.FromMinutes(3).Ticks, log.TotalContent);
            // Tap(g => true) closes the detail and brings the frame page back.
            Assert.IsType<FramePage>(Application.Current.Shown());
        }

        [Fact]
        public void Rating_and_commenting_a_content_are_stored_and_shown_again()
        {
            var (frame, detail, axe) = OpenContent(0);
            var model = (ContentViewModel)detail.BindingContext;
            // The rating is set on the control itself. The server check below shows that this
            // value alone is stored for user "00123", the default login.
            detail.Named<Syncfusion.SfRating.XForms.SfRating>("contentRating").Value = 4;

            detail.Tap(g => g.Command == model.CommentListCommand);
            var input = detail.Named<ContentView>("commentsView").Descendants().OfType<Syncfusion.XForms.TextInputLayout.SfTextInputLayout>().First();
            ((Entry)input.InputView).Text = "Bien expliqué";
            // Tapping the trailing view of the input layout posts the comment.
            input.TrailingView.Tap(g => true);

            Assert.Equal(1, model.CommentCount);
            Assert.Contains(AppHost.Server.Area<Pelberia.Server.TrainingData>("training").Ratings, r => r.ContentId == 1001 && r.Username == "00123" && r.Rating == 4);
            detail.Tap(g => true);
            // Reopening the same content from the content list builds a new FormationDetail. It
            // must read the rating and the comment count back rather than keep them in the old
            // page.
            frame.Descendants().OfType<TrainingView>().Single().Named<SfListView>("ContentListView").SendItemTapped(axe.Contents[0]);
            var again = (FormationDetail)Application.Current.Shown();
            Assert.Equal(4, again.Named<Syncfusion.SfRating.XForms.SfRating>("contentRating").Value);
            Assert.Equal(1, ((ContentViewModel)again.BindingContext).CommentCount);
            Assert.Equal("Bien expliqué", StoredComment());
        }

        [Fact]
        public void Passing_an_exam_shows_the_score_and_the_points_and_moves_the_progress()
        {
            var (_, detail, model) = OpenContent(0);
            var exam = StartExam(detail);
            // Five right answers give 100% and 10 points, logged as the first attempt with
            // Sequence 0.
            for (int i = 0; i < 5; i++)
            {
                Answer(exam, true);
            }

            Assert.Equal("100%", exam.Named<Label>("lblPercent").Text);
            Assert.True(exam.Named<Label>("lblQuizSuccess").IsVisible);
            Assert.True(exam.Named<StackLayout>("pointsWonLayout").IsVisible);
            Assert.Equal("10", exam.Named<Label>("lblScore").Text);
            var log = Logs(1001).Single(l => l.TestComplete);
            Assert.Equal((true, 100, 10, 0), (log.TestSuccess, log.Result, log.Points, log.Sequence));

            exam.Tap(g => true);
            detail.Tap(g => true);
            // The first axis goes from 33 to 66 once the exam is passed and the detail is closed,
            // and the content's percent becomes 100.
            Assert.Equal(66, model.Axe1);
            Assert.Equal(100, model.Contents[0].Percent);
        }

        [Fact]
        public void Failed_exam_says_so_earns_nothing_and_is_listed_in_the_content_history()
        {
            var (_, detail, _) = OpenContent(0);
            var exam = StartExam(detail);
            // Three right answers out of five give 60%, which fails the exam and logs 0 points.
            foreach (var right in new[] { true, false, true, false, true })
            {
                Answer(exam, right);
            }

            Assert.Equal("60%", exam.Named<Label>("lblPercent").Text);
            Assert.True(exam.Named<Label>("lblQuizFail").IsVisible);
            Assert.False(exam.Named<StackLayout>("pointsWonLayout").IsVisible);
            Assert.Equal((false, 0), Logs(1001).Where(l => l.TestComplete).Select(l => (l.TestSuccess, l.Points)).Single());

            exam.Tap(g => true);
            // The history button is found by its Command, not by its name. Its page lists this one
            // failed attempt with Result 60.
            detail.Descendants().OfType<Button>().Single(b => b.Command == ((ContentViewModel)detail.BindingContext).HistoricCommand).SendClicked();
            var history = (UserContentHistoricViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal(60, Assert.Single(history.UserContents).Result);
        }

        [Fact]
        public void Leaving_an_exam_abandons_it_while_an_interrupted_one_resumes_where_it_stopped()
        {
            var (_, detail, _) = OpenContent(0);
            var exam = StartExam(detail);
            Answer(exam, true);
            Answer(exam, true);
            // The leave question is accepted, and the reply is cleared right after so the next
            // alerts fall back to the default answer.
            Page.AlertReply = a => a.Accept;
            exam.Tap(g => true);
            Page.AlertReply = null;
            Assert.Equal(Properties.Resources.AreYouSureToLeaveQuiz, Page.Alerts.Last().Message);
            // The record with a first answer is the abandoned attempt.
            Assert.True(Logs(1001).Single(l => l.Question01Success != null).IsAbandonment);

            exam = StartExam(detail);
            // After an abandonment the new attempt starts at Position 1. After a modal pop
            // mid-exam, the next start resumes at Position 3, just after the two answers already
            // given.
            Assert.Equal(1, ((QuizControlViewModel)exam.BindingContext).Position);
            Answer(exam, true);
            Answer(exam, false);
            Application.Current.MainPage.Navigation.PopModalAsync();

            exam = StartExam(detail);
            Assert.Equal(3, ((QuizControlViewModel)exam.BindingContext).Position);
            for (int i = 0; i < 3; i++)
            {
                Answer(exam, true);
            }

            // The two earlier answers, one right and one wrong, count with the three new right
            // ones: 4 of 5 is 80%. The score is 5 where a full pass gave 10.
            Assert.Equal("80%", exam.Named<Label>("lblPercent").Text);
            Assert.Equal("5", exam.Named<Label>("lblScore").Text);
            // Two attempts carry a sequence number, 0 and then 1.
            Assert.Equal(new int?[] { 0, 1 }, Logs(1001).Where(l => l.Sequence != null).Select(l => l.Sequence));
        }

        [Fact]
        public void Mandatory_contents_open_first_until_they_are_watched()
        {
            // This user has mandatory content, so opening trainings pushes the
            // MandatoryContentPage on top.
            var (_, _, model) = OpenTrainings("00124", "Contremaitre1");
            var mandatory = Assert.IsType<MandatoryContentPage>(Application.Current.Shown());
            var item = Assert.Single(((MandatoryContentViewModel)mandatory.BindingContext).Contents);
            Assert.Equal("Vidéo d'accueil", item.ContentName);
            Assert.True(App.HasMandatoryContents());
            Assert.True(model.ShowMandatoryInfo);

            mandatory.Named<SfListView>("TrainingListView").SendItemTapped(item);
            var detail = (FormationDetail)Application.Current.Shown();
            // The Ended event alone, with no position set, is enough for the video to count as
            // watched once the detail closes.
            detail.Named<UXDivers.Grial.VideoPlayer>("VideoPlayer").SendEnded();
            detail.Tap(g => true);

            Assert.False(App.HasMandatoryContents());
            Assert.Empty(((MandatoryContentViewModel)mandatory.BindingContext).Contents);
        }

        [Fact]
        public void Searching_contents_lists_the_matches_that_open_and_says_when_none_match()
        {
            var (_, view, model) = OpenTrainings();
            // A plain SynchronizationContext runs posted callbacks on the thread pool, so the
            // search updates can finish while this thread spins and sleeps. It is reset to null at
            // the end.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var entry = view.Named<Entry>("searchEntry");
            entry.Focus();
            Assert.True(model.SearchPanelVisible);

            // The upper-case query matches lower-case names. SpinUntil waits up to 5000 ms for the
            // results to arrive and the no-result label to hide.
            entry.Text = "HARNAIS";
            var noResult = view.Named<Label>("lblNoResult");
            Assert.True(SpinWait.SpinUntil(() => model.ResultList != null && !noResult.IsVisible, 5000));
            Assert.Equal(new[] { "Ajuster son harnais", "Fiche d'inspection du harnais" }, model.ResultList.Select(r => r.Name));
            // Opening a search result also sets the axis view model's CurrentTraining to the
            // training that holds it.
            view.Named<SfListView>("SearchListView").SendItemTapped(model.ResultList[1]);
            var document = Application.Current.Shown();
            Assert.Equal(1002, ((ContentViewModel)document.BindingContext).ContentModel.Id);
            document.Named<Label>("lblDocument").Tap(g => true);
            Assert.Equal("https://docs.example/inspection-harnais.pdf", Xamarin.Essentials.Browser.Opened.Last().ToString());
            Assert.Equal("Harnais de sécurité", model.CurrentTraining.Name);

            document.Tap(g => true);
            // For a query with no match, the check runs after a fixed one-second wait: ResultList
            // is null and the no-result label is visible.
            entry.Text = "grue";
            Thread.Sleep(1000);
            Assert.Null(model.ResultList);
            Assert.True(noResult.IsVisible);
            SynchronizationContext.SetSynchronizationContext(null);
        }

        [Fact]
        public void A_news_link_to_a_training_opens_its_contents_and_a_comment_link_opens_the_comments()
        {
            var frame = (FramePage)AppHost.LogIn();
            // A news link to training 102 opens that training's content list directly, with its
            // category and that category's percent.
            frame.NavigateToTrainingMenu(102);
            var model = (AxeViewModel)frame.Descendants().OfType<TrainingView>().Single().BindingContext;
            Assert.True(model.IsVisibleContentList);
            Assert.Equal((CategoryEnum.HealthSecurity, 33), (model.CurrentCategory, model.CurrentPercent));
            Assert.Equal("Montage d'un échafaudage 100", model.Contents.Select(c => c.Content.Name + " " + c.Percent).Single());

            // The constructor arguments used for a comment link make the view model show the fake
            // popup as soon as the page is pushed.
            var detail = new FormationDetail(1004, CategoryEnum.HealthSecurity, false, 42);
            frame.Navigation.PushModalAsync(detail);
            Assert.True(((ContentViewModel)detail.BindingContext).IsFakePopupVisible);
        }

        [Fact]
        public void Points_page_shows_the_balance_the_scores_the_bonus_points_and_the_transactions()
        {
            var (_, points, model) = OpenPoints();
            // Remaining is the accumulated total less the spent total: 18 − 5 = 13.
            Assert.Equal((18, 5, 13), (model.TotalAccumulatedPoints, model.TotalSpentPoints, model.RemainingPoints));

            points.Tap(g => g.Command == model.HistoricScoreCommand);
            var score = (HistoricScoreViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal((10, "Montage d'un échafaudage"), (score.TotalPoints, score.HistoricScore.Single().ContentName));
            points.Tap(g => g.Command == model.HistoricBonusPointsCommand);
            // The score total of 10 and this bonus total of 8 add up to the 18 accumulated points.
            Assert.Equal(8, ((HistoricBonusPointsViewModel)Application.Current.Shown().BindingContext).TotalPoints);
            Assert.Equal("Historique des points boni", Application.Current.Shown().Descendants().OfType<Controls.StandardPageTitle>().Single().Title);
            points.Tap(g => g.Command == model.HistoricTransactionCommand);
            Assert.Equal(5, ((HistoricTransactionViewModel)Application.Current.Shown().BindingContext).TotalPoints);
        }

        [Fact]
        public void Redeeming_a_product_spends_points_on_the_server_and_refuses_what_the_balance_cannot_pay()
        {
            var (_, points, model) = OpenPoints();
            // One accepting reply covers every confirmation in the purchase flow, and it is
            // cleared only after checkout.
            Page.AlertReply = a => a.Accept;
            points.Tap(g => g.Command == model.ProductItemsCommand);
            var personal = Application.Current.Shown();
            personal.Named<Entry>("txtStoreEmail").Text = "marc@boutique.example";
            personal.Named<Syncfusion.XForms.Buttons.SfButton>("btnSsaveStoreEmail").SendClicked();
            Assert.Equal("marc@boutique.example", AppHost.Server.Find("00123").StoreEmail);
            Application.Current.MainPage.Navigation.PopModalAsync();
            points.Tap(g => g.Command == model.ProductItemsCommand);
            var store = (ProductItemsPage)Application.Current.Shown();
            // The product buttons come from the rendered item views of the first list, and each
            // button's CommandParameter is its product. A product that is not offered in the
            // user's region has no button.
            var buttons = store.Descendants().OfType<SfListView>().First().ItemViews.SelectMany(v => v.Descendants().OfType<Syncfusion.XForms.Buttons.SfButton>()).ToList();
            // Le coton ouaté n'est offert qu'à Ottawa : pas à un ouvrier de Montréal.
            Assert.DoesNotContain(buttons, b => ((TransactionPointTypeModel)b.CommandParameter).Name == "Coton ouaté");
            buttons.First(b => ((TransactionPointTypeModel)b.CommandParameter).Name == "Tuque Pelberia").SendClicked();
            // The first product costs 10 of the 13 remaining points, so the second one cannot be
            // paid and raises InsufficientPoints.
            buttons.First(b => ((TransactionPointTypeModel)b.CommandParameter).Name == "Gourde isotherme").SendClicked();
            Assert.Equal(Properties.Resources.InsufficientPoints, Page.Alerts.Last().Message);

            var cart = store.Descendants().OfType<Syncfusion.XForms.PopupLayout.SfPopupLayout>().Single();
            cart.Show();
            // The last button in the cart popup confirms the purchase.
            cart.PopupView.ContentView.Descendants().OfType<Syncfusion.XForms.Buttons.SfButton>().Last().SendClicked();
            Page.AlertReply = null;

            var bought = AppHost.Server.Area<Pelberia.Server.TrainingData>("training").Transactions.Last();
            Assert.Equal(("Tuque Pelberia", 10), (bought.Details.Single().ProductName, bought.TotalPointsSpent));
            // Spent grows from 5 to 15 and remaining falls to 18 − 15 = 3.
            Assert.Equal((18, 15, 3), (model.TotalAccumulatedPoints, model.TotalSpentPoints, model.RemainingPoints));
        }

        [Fact]
        public void Rankings_show_the_month_then_all_time_with_the_users_own_rank()
        {
            var (_, view, model) = OpenTrainings();
            // Luc travaille à Québec : le classement de Montréal se refait sans lui.
            AppHost.Server.Find("00125").Region = "QUE";
            view.Tap(g => g.Command == model.RankingCommand);
            var page = (RankingPage)Application.Current.Shown();
            var ranking = (RankingViewModel)page.BindingContext;
            Assert.Equal(new[] { "1 Julie 10", "2 Luc 6", "3 Marc 5" }, ranking.CurrentRankingList.Select(r => $"{r.Rank} {r.FirstName} {r.Points}"));
            // MyRank and MyPoints, 2 and 18, match the second all-time row shown after the period
            // switch, not the monthly rows.
            Assert.Equal((2, 18), (ranking.MyRank, ranking.MyPoints));

            // Tapping the period label switches from the month to all time.
            page.Named<Label>("lblCurrentState").Tap(g => true);
            Assert.Equal(new[] { "1 Luc 20", "2 Marc 18", "3 Julie 10" }, ranking.CurrentRankingList.Select(r => $"{r.Rank} {r.FirstName} {r.Points}"));
            var picker = page.Named<Syncfusion.SfPicker.XForms.SfPicker>("regionPicker");
            picker.SelectedItem = ranking.Regions.Single(r => r.Code == "MTL");
            picker.SendOkButtonClicked();
            // The region filter ranks again from 1 and leaves out the user whose region was moved.
            Assert.Equal(new[] { "1 Marc 18 MTL", "2 Julie 10 MTL" }, ranking.CurrentRankingList.Select(r => $"{r.Rank} {r.FirstName} {r.Points} {r.Region}"));
            // Rafraîchie dans une région, la page garde le rang de l'utilisateur dans tout le classement.
            page.Named<Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>("pullToRefresh").SendRefreshing();
            Assert.Equal((2, 18), (ranking.MyRank, ranking.MyPoints));

            // Une région où personne n'a de points : la liste est vide, aussi en changeant de période.
            picker.SelectedItem = ranking.Regions.Single(r => r.Code == "OTT");
            picker.SendOkButtonClicked();
            page.Named<Label>("lblCurrentState").Tap(g => true);
            // Both the region change and the period switch leave the list empty.
            Assert.Empty(ranking.CurrentRankingList);
        }

        [Fact]
        public void Rankings_open_for_a_user_without_points_who_is_not_in_the_list()
        {
            var t4 = AppHost.LogIn("00127", "Nouveau1");
            // This new user must tick the confirmation box before the frame is shown.
            t4.Named<Syncfusion.XForms.Buttons.SfCheckBox>("confirmCheckbox").IsChecked = true;
            t4.Named<Syncfusion.XForms.Buttons.SfButton>("btnConfirm").SendClicked();
            var frame = Application.Current.Shown();
            frame.Tap("2");
            var view = frame.Descendants().OfType<TrainingView>().Single();
            view.Tap(g => g.Command == ((AxeViewModel)view.BindingContext).RankingCommand);

            var ranking = (RankingViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal(3, ranking.CurrentRankingList.Count);
            // The user is not among the three rows, so rank and points fall back to 0.
            Assert.Equal((0, 0), (ranking.MyRank, ranking.MyPoints));
        }

        [Fact]
        public void Statistics_show_linked_employees_active_points_and_contents_watched_to_the_end()
        {
            var frame = AppHost.LogIn("00125", "Surintendant1");
            // Tab "5" holds the menu that opens statistics for this superintendent.
            frame.Tap("5");
            var menu = frame.Descendants().OfType<Views.Menu.MenuView>().Single();
            menu.Tap(g => g.Command == ((MenuViewModel)menu.BindingContext).StatisticsCommand);
            var stats = ((ViewModels.Statistics.StatisticsViewModel)Application.Current.Shown().BindingContext).Model;

            Assert.Equal(83, stats.PercentEmployeesLinked);
            // La page montre la part du serveur, pas le texte d'attente.
            var content = Application.Current.Shown().Descendants().OfType<Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>().Single().PullableContent;
            // A label shows either Text or the joined texts of its spans, so both are read.
            var shown = content.Descendants().OfType<Label>().Select(l => l.Text ?? string.Concat(l.FormattedText?.Spans.Select(x => x.Text) ?? new string[0])).ToList();
            Assert.Contains("83%", shown);
            Assert.DoesNotContain("67%", shown);
            // TotalCashValue is a double, so it is rounded to two places before the comparison.
            Assert.Equal((43, 2.15), (stats.TotalPointsModel.TotalPoints, Math.Round(stats.TotalPointsModel.TotalCashValue, 2)));
            Assert.Equal("Ajuster son harnais 40", stats.PercentTrainingsCompletedViewList.Select(c => c.ContentName + " " + c.Percent).First());
        }

        [Fact]
        public void Experience_lists_hours_per_activity_and_the_skills_tab_lists_the_skills()
        {
            var frame = AppHost.LogIn();
            frame.Tap("1");
            var profile = frame.Descendants().OfType<Views.Profile.ProfileView>().Single();
            var commands = (ProfileTestViewModel)profile.BindingContext;
            profile.Tap(g => g.Command == commands.ExperienceCommand);
            var experience = (Pelberia.Mobile.ViewModels.Profile.ExperienceViewModel)Application.Current.Shown().BindingContext;
            // Hours are formatted with the invariant culture, so "1240.5" keeps a dot on any
            // machine.
            Assert.Equal(new[] { "Coffrage 1240.5", "Décoffrage 310" }, experience.Experiences.Select(x => x.ActivityName + " " + x.Hours.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            Assert.False(experience.NoExperience);

            // The experience modal is popped so that the profile's next command can push the
            // skills page.
            Application.Current.MainPage.Navigation.PopModalAsync();
            profile.Tap(g => g.Command == commands.CardsSkillsCommand);
            var cards = (ViewModels.Profile.CardsCertificatesViewModel)Application.Current.Shown().BindingContext;
            Assert.Equal(new[] { "Coffrage de murs", "Lecture de plans" }, cards.MySkills.Select(x => x.SkillName));
        }

        // Les helpers : l'onglet des formations après la connexion, et le contenu ouvert depuis sa liste.
        private static (Page frame, FormationDetail detail, AxeViewModel model) OpenContent(int index)
        {
            // Each tap fills the next list, so the order category, sub-category, training, content
            // cannot change.
            var (frame, view, model) = OpenTrainings();
            view.Tap(g => Equals(g.CommandParameter, CategoryEnum.HealthSecurity));
            view.Named<SfListView>("SubCategoryListView").SendItemTapped(model.SubCategories[0]);
            view.Named<SfListView>("TrainingListView").SendItemTapped(model.Trainings[0]);
            view.Named<SfListView>("ContentListView").SendItemTapped(model.Contents[index]);
            return (frame, (FormationDetail)Application.Current.Shown(), model);
        }

        private static (Page frame, Views.Profile.Points.PointsPage page, PointsViewModel model) OpenPoints()
        {
            var (frame, view, model) = OpenTrainings();
            view.Tap(g => g.Command == model.PointsCommand);
            var page = (Views.Profile.Points.PointsPage)Application.Current.Shown();
            return (frame, page, (PointsViewModel)page.BindingContext);
        }

        private static ExamPage StartExam(FormationDetail detail)
        {
            // Clicking the quiz button shows the exam page, which is then read as the shown page.
            detail.Named<Button>("btnQuiz").SendClicked();
            return (ExamPage)Application.Current.Shown();
        }

        private static System.Collections.Generic.List<UserContentModel> Logs(int contentId)
            => AppHost.Server.Area<Pelberia.Server.TrainingData>("training").UserContents.Where(u => u.UserId == "101" && u.ContentId == contentId).ToList();

        private static string StoredComment() => AppHost.Server.Area<Pelberia.Server.NewsData>("news").Comments.Last(c => c.Type == CommentTypeEnum.Content).Text;

        // Coche les bonnes réponses (ou une mauvaise), vérifie, puis passe à la suite.
        private static void Answer(ExamPage exam, bool right)
        {
            // A right answer ticks every correct response. A wrong one ticks exactly one incorrect
            // response, so the question fails even when it has several correct responses.
            var views = exam.Named<SfListView>("questionListView").ItemViews;
            foreach (var item in right ? views.Where(v => ((TrainingResponseModel)v.BindingContext).IsCorrect) : views.Where(v => !((TrainingResponseModel)v.BindingContext).IsCorrect).Take(1))
            {
                // In each response view, the first enabled checkbox is the one that gets ticked.
                item.Descendants().OfType<Syncfusion.XForms.Buttons.SfCheckBox>().First(c => c.IsEnabled).IsChecked = true;
            }

            // Verify must run before Next so the answer is recorded before the exam moves on.
            exam.Named<Button>("btnVerify").SendClicked();
            exam.Named<Button>("btnNext").SendClicked();
        }

        private static (Page frame, TrainingView view, AxeViewModel model) OpenTrainings(string username = "00123", string password = "Chantier1")
        {
            // The default credentials are the ones whose data the axis, points and ranking checks
            // expect.
            var frame = AppHost.LogIn(username, password);
            frame.Tap("2");
            var view = frame.Descendants().OfType<TrainingView>().Single();
            return (frame, view, (AxeViewModel)view.BindingContext);
        }
    }
}
