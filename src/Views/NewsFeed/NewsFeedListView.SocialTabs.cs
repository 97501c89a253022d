namespace Pelberia.Mobile.Views.NewsFeed
{
    // Ce que les onglets sociaux (SocialTabsTemplate, NewsFeedListView.xaml.g.cs) attendent :
    // la vue racine et les gabarits des mentions « j'aime », des commentaires et des suggestions.
    public partial class NewsFeedListView
    {
        private sealed partial class SocialTabsTemplate
        {
            /// <summary>
            /// Starts empty so that WithAncestors can copy it with no null check; root must be set
            /// before LoadDataTemplate runs.
            /// </summary>
            internal object[] parentValues = new object[0];
            internal NewsFeedListView root;
        }

        /// <summary>
        /// Base for the item loaders, each holding the root view and the ancestor chain that
        /// WithAncestors built.
        /// </summary>
        private class ItemTemplate
        {
            internal object[] parentValues;
            internal NewsFeedListView root;
        }

        private sealed class LikeItemTemplate : ItemTemplate
        {
            internal object LoadDataTemplate() => root.CreateUserItemView();
        }

        private sealed class CommentItemTemplate : ItemTemplate
        {
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        private sealed class SuggestionItemTemplate : ItemTemplate
        {
            internal object LoadDataTemplate() => DataTemplate.CreateContent();
        }
    }
}
