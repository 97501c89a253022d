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
            detail.Named<Button>("btnQuiz").SendClicked();
            var exam = (ExamPage)Application.Current.Shown();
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
