namespace Pelberia.Mobile
{
    // La valeur entière donne la clé de texte ClickHereToView{n}.
    public enum NewsFeedType
    {
        Hiring = 1,
        /// <summary>
        /// Implicit values 2 to 10; inserting a member shifts later keys.
        /// </summary>
        Nomination,
        NewProject,
        Birth,
        Custom,
        Menu,
        Anniversary,
        Survey,
        Event,
        Content
    }
}
