namespace Pelberia.Mobile
{
    // Lu par le serveur sous son nom dans l'URL des commentaires.
    public enum CommentTypeEnum
    {
        /// <summary>
        /// Renaming a member changes the name the server reads, so keep names stable.
        /// </summary>
        Content,
        NewsFeed,
        Anniversary
    }
}
