/*
 * Holds part of the news feed detail page's state: the news feed item it shows, a list of group
 * image strings, and four tap gesture recognizers kept as fields.
 */
namespace Pelberia.Mobile.Views
{
    using Syncfusion.XForms.PopupLayout;
    using Pelberia.Mobile.Extension;
    using Pelberia.Mobile.Models;
    using System.Collections.Generic;
    using CarouselView.FormsPlugin.Abstractions;

    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NewsFeedDetailPage : Xamarin.Forms.ContentPage
    {
        #region Properties

        /// <summary>
        /// Public and settable, so the shown item can be assigned or replaced after construction.
        /// </summary>
        public Models.NewsFeed NewsFeed { get; set; }

        #region Private Properties

        /// <summary>
        /// Starts as an empty list for each page instance, so items can be added without a null
        /// check.
        /// </summary>
        private List<string> GroupImages = new List<string>();

        #endregion Private Properties

        #endregion Properties

        #region Fields

        /// <summary>
        /// These recognizers have no initializers, so each stays null until assigned.
        /// </summary>
        private Xamarin.Forms.TapGestureRecognizer _tapRecog_groupthumbnail;
        private Xamarin.Forms.TapGestureRecognizer _tapRecog_imgreactions;
        private Xamarin.Forms.TapGestureRecognizer _tapRecog_lblLove;
        private Xamarin.Forms.TapGestureRecognizer _tapRecog_imgShare;

        #endregion Fields
    }
}
