/*
 * Builds a data template that shows each bound item as one image, scaled to fit without cropping.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class NewsFeedDetailPage : ContentPage
    {
        private DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.AspectFit
                };
                // The "." path binds the item itself, so each list item must be usable as an image
                // source.
                image.SetBinding(Image.SourceProperty, ".");
                return image;
            });
        }
    }
}
