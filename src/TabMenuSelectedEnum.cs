namespace Pelberia.Mobile
{
    // Valeurs des CommandParameter des onglets de FramePage.
    public enum TabMenuSelectedEnum
    {
        /// <summary>
        /// Values are explicit. Renumbering them changes the parameters the FramePage tabs send.
        /// </summary>
        NewsFeed = 0,
        Profil = 1,
        Trainings = 2,
        Events = 3,
        Menu = 5,
        PunchIn = 6
    }
}
