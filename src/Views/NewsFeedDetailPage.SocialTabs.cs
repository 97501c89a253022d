namespace Pelberia.Mobile.Views
{
    // Les gabarits que LoadSocialTabTemplate demande, parmi ceux que les morceaux de la page construisent.
    public partial class NewsFeedDetailPage
    {
        /// <summary>
        /// Called once per list item; each call must return a new view.
        /// </summary>
        private object LoadLikeItemTemplate() => CreateLikeItemTemplate().CreateContent();

        private object LoadCommentItemTemplate() => CreateCommentItemView();

        private object LoadSuggestItemTemplate() => LoadDataTemplate();
    }
}
