/*
 * An image reference and its position index within a news-feed template.
 */
using System;

namespace Pelberia.Mobile.Models.NewsFeed
{
    public class ImageTemplateModel
    {
        #region Properties
        public string Image { get; set; }
        public int Index { get; set; }

        #endregion 
    }
}
