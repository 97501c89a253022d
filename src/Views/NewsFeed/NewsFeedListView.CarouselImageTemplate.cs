/*
 * Builds the carousel's item template, where each item becomes an aspect-fit Image whose source is
 * the item itself. A tap on any image goes to ImageTapGestureRecognizer_OnTapped, carrying the
 * carousel's BindingContext as its command parameter.
 */
using FFImageLoading;
using FFImageLoading.Transformations;
using Pelberia.Mobile.Controls.NewsFeed;
using Pelberia.Mobile.Model;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services.Http.Abstract;
using Pelberia.Mobile.Styles;
using Pelberia.Mobile.ViewModel.Abstract;
using Pelberia.Mobile.ViewModel.NewsFeed;
using Pelberia.Mobile.Views.Master;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
        private DataTemplate CreateCarouselImageTemplate()
        {
            // The factory runs for each item the carousel creates, so every image gets its own
            // recognizer.
            return new DataTemplate(() =>
            {
                var image = new Image { Aspect = Aspect.AspectFit };
                // Binding "." uses the whole item, not a property of it, as the image source.
                image.SetBinding(Image.SourceProperty, new Binding("."));

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += ImageTapGestureRecognizer_OnTapped;
                // The parameter comes from the carousel's BindingContext, not from the tapped
                // item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: carousel));

                image.GestureRecognizers.Add(tapGestureRecognizer);
                return image;
            });
        }
    }
}
