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

        // Les helpers : l'onglet des formations après la connexion, et le contenu ouvert depuis sa liste.
        private static (Page frame, TrainingView view, AxeViewModel model) OpenTrainings(string username = "00123", string password = "Chantier1")
        {
            var frame = AppHost.LogIn(username, password);
            frame.Tap("2");
            var view = frame.Descendants().OfType<TrainingView>().Single();
            return (frame, view, (AxeViewModel)view.BindingContext);
        }
    }
}
