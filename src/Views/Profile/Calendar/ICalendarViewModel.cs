namespace Pelberia.Mobile.Views.Profile.Calendar
{
    // Vue-modèle d'un contenu du calendrier (horaire, feuille de temps, talons de paie, ...).
    public interface ICalendarViewModel
    {
        /// <summary>
        /// Reloads the items this content displays.
        /// </summary>
        void ItemSourceRefresh();
        void ReduceAlertCount();
    }
}
