/*
 * Loads the XAML-defined page and binds it to a NewsFeedLikeDetailViewModel built from either a
 * news feed id or a birthday date, depending on which constructor runs.
 */
using Pelberia.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedLikeDetailPage : ContentPage
    {
        public NewsFeedLikeDetailPage(int newsFeedId)
        {
            InitializeComponent();

            BindingContext = new NewsFeedLikeDetailViewModel(newsFeedId);
        }

        /// <summary>
        /// Same setup as the id constructor, but the view model is keyed by a date.
        /// </summary>
        public NewsFeedLikeDetailPage(DateTime birthdayDate)
        {
            InitializeComponent();

            BindingContext = new NewsFeedLikeDetailViewModel(birthdayDate);
        }
    }
}
