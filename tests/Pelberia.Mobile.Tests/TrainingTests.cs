using System;
using System.Linq;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Training;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views;
using Pelberia.Mobile.Views.Formations;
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
            Assert.Equal(new[] { 33, 0, -1, -1, -1 }, new[] { model.Axe1, model.Axe2, model.Axe3, model.Axe4, model.Axe5 });

            view.Tap(g => Equals(g.CommandParameter, CategoryEnum.HealthSecurity));
            Assert.Equal(new[] { "Travail en hauteur 33", "Équipements de protection -1" }, model.SubCategories.Select(s => s.Category.CategoryName + " " + s.Percent));

            view.Named<SfListView>("SubCategoryListView").SendItemTapped(model.SubCategories[0]);
            Assert.Equal(new[] { "Harnais de sécurité 0", "Échafaudages 100" }, model.Trainings.Select(t => t.Training.Name + " " + t.Percent));

            view.Named<SfListView>("TrainingListView").SendItemTapped(model.Trainings[0]);
            Assert.True(model.IsVisibleContentList);
            Assert.Equal(new[] { "Ajuster son harnais 0 17", "Fiche d'inspection du harnais -1 0", "Points d'ancrage 0 14" },
                model.Contents.Select(c => c.Content.Name + " " + c.Percent + " " + c.PossibilityPoints));
        }

        [Fact]
        public void Opening_a_video_content_shows_it_and_logs_the_view_to_its_end()
        {
            var (frame, detail, _) = OpenContent(0);
            Assert.Equal("Ajuster son harnais", ((ContentViewModel)detail.BindingContext).ContentModel.Name);
            Assert.Contains(detail.Descendants().OfType<Label>(), l => l.Text == "Comment enfiler et ajuster un harnais antichute.");
            var player = detail.Named<UXDivers.Grial.VideoPlayer>("VideoPlayer");
            Assert.Equal("https://videos.example/harnais.mp4", player.Source);
            var log = Assert.Single(Logs(1001));
            Assert.False(log.CompletedView);

            player.Duration = player.Position = TimeSpan.FromMinutes(3);
            player.SendEnded();
            detail.Tap(g => true);

            Assert.True(log.CompletedView);
            Assert.Equal(TimeSpan.FromMinutes(3).Ticks, log.TotalContent);
            Assert.IsType<FramePage>(Application.Current.Shown());
        }

        [Fact]
        public void Rating_and_commenting_a_content_are_stored_and_shown_again()
        {
            var (_, detail, _) = OpenContent(0);
            var model = (ContentViewModel)detail.BindingContext;
            detail.Named<Syncfusion.SfRating.XForms.SfRating>("contentRating").Value = 4;

            model.CommentListCommand.Execute(null);
            var input = detail.Named<ContentView>("commentsView").Descendants().OfType<Syncfusion.XForms.TextInputLayout.SfTextInputLayout>().First();
            ((Entry)input.InputView).Text = "Bien expliqué";
            input.TrailingView.Tap(g => true);

            Assert.Equal(1, model.CommentCount);
            Assert.Contains(AppHost.Server.Area<Pelberia.Server.TrainingData>("training").Ratings, r => r.ContentId == 1001 && r.Username == "00123" && r.Rating == 4);
            detail.Tap(g => true);
            var again = new FormationDetail(1001, CategoryEnum.HealthSecurity);
            Assert.Equal(4, again.Named<Syncfusion.SfRating.XForms.SfRating>("contentRating").Value);
            Assert.Equal(1, ((ContentViewModel)again.BindingContext).CommentCount);
            Assert.Equal("Bien expliqué", BorrowedComment());
        }

        [Fact]
        public void Passing_an_exam_shows_the_score_and_the_points_and_moves_the_progress()
        {
            var (frame, detail, model) = OpenContent(0);
            var exam = StartExam(detail);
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
            model.ItemsSourcesRefresh();
            Assert.Equal(66, model.Axe1);
            Assert.Equal(100, model.Contents[0].Percent);
        }

        [Fact]
        public void Failed_exam_says_so_earns_nothing_and_is_listed_in_the_content_history()
        {
            var (_, detail, _) = OpenContent(0);
            var exam = StartExam(detail);
            foreach (var right in new[] { true, false, true, false, true })
            {
                Answer(exam, right);
            }

            Assert.Equal("60%", exam.Named<Label>("lblPercent").Text);
            Assert.True(exam.Named<Label>("lblQuizFail").IsVisible);
            Assert.False(exam.Named<StackLayout>("pointsWonLayout").IsVisible);
            Assert.Equal((false, 0), Logs(1001).Where(l => l.TestComplete).Select(l => (l.TestSuccess, l.Points)).Single());

            exam.Tap(g => true);
            ((ContentViewModel)detail.BindingContext).HistoricCommand.Execute(null);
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
            Page.AlertReply = a => a.Accept;
            exam.Tap(g => true);
            Page.AlertReply = null;
            Assert.Equal(Properties.Resources.AreYouSureToLeaveQuiz, Page.Alerts.Last().Message);
            Assert.True(Logs(1001).Single(l => l.Question01Success != null).IsAbandonment);

            exam = StartExam(detail);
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

            Assert.Equal("80%", exam.Named<Label>("lblPercent").Text);
            Assert.Equal("5", exam.Named<Label>("lblScore").Text);
            Assert.Equal(new int?[] { 0, 1 }, Logs(1001).Where(l => l.Sequence != null).Select(l => l.Sequence));
        }

        [Fact]
        public void Mandatory_contents_open_first_until_they_are_watched()
        {
            var (frame, view, model) = OpenTrainings("00124", "Contremaitre1");
            var mandatory = Assert.IsType<MandatoryContentPage>(Application.Current.Shown());
            var item = Assert.Single(((MandatoryContentViewModel)mandatory.BindingContext).Contents);
            Assert.Equal("Vidéo d'accueil", item.ContentName);
            Assert.True(App.HasMandatoryContents());
            Assert.True(model.ShowMandatoryInfo);

            mandatory.Named<SfListView>("TrainingListView").SendItemTapped(item);
            var detail = (FormationDetail)Application.Current.Shown();
            detail.Named<UXDivers.Grial.VideoPlayer>("VideoPlayer").SendEnded();
            detail.Tap(g => true);

            Assert.False(App.HasMandatoryContents());
            Assert.Empty(((MandatoryContentViewModel)mandatory.BindingContext).Contents);
        }

        // Les helpers : l'onglet des formations après la connexion, et le contenu ouvert depuis sa liste.
        private static (Page frame, FormationDetail detail, AxeViewModel model) OpenContent(int index)
        {
            var (frame, view, model) = OpenTrainings();
            view.Tap(g => Equals(g.CommandParameter, CategoryEnum.HealthSecurity));
            view.Named<SfListView>("SubCategoryListView").SendItemTapped(model.SubCategories[0]);
            view.Named<SfListView>("TrainingListView").SendItemTapped(model.Trainings[0]);
            view.Named<SfListView>("ContentListView").SendItemTapped(model.Contents[index]);
            return (frame, (FormationDetail)Application.Current.Shown(), model);
        }

        private static ExamPage StartExam(FormationDetail detail)
        {
            detail.Named<Button>("btnQuiz").SendClicked();
            return (ExamPage)Application.Current.Shown();
        }

        private static System.Collections.Generic.List<UserContentModel> Logs(int contentId)
            => AppHost.Server.Area<Pelberia.Server.TrainingData>("training").UserContents.Where(u => u.UserId == "101" && u.ContentId == contentId).ToList();

        private static string BorrowedComment() => Pelberia.Server.BorrowedTraining.Comments(AppHost.Server).Single().Details[0].Detail;

        // Coche les bonnes réponses (ou une mauvaise), vérifie, puis passe à la suite.
        private static void Answer(ExamPage exam, bool right)
        {
            var views = exam.Named<SfListView>("questionListView").ItemViews;
            foreach (var item in right ? views.Where(v => ((TrainingResponseModel)v.BindingContext).IsCorrect) : views.Where(v => !((TrainingResponseModel)v.BindingContext).IsCorrect).Take(1))
            {
                item.Descendants().OfType<Syncfusion.XForms.Buttons.SfCheckBox>().First(c => c.IsEnabled).IsChecked = true;
            }

            exam.Named<Button>("btnVerify").SendClicked();
            exam.Named<Button>("btnNext").SendClicked();
        }
        private static (Page frame, TrainingView view, AxeViewModel model) OpenTrainings(string username = "00123", string password = "Chantier1")
        {
            var frame = AppHost.LogIn(username, password);
            frame.Tap("2");
            var view = frame.Descendants().OfType<TrainingView>().Single();
            return (frame, view, (AxeViewModel)view.BindingContext);
        }
    }
}
