/*
 * Shows images as thumbnails, switching to one selected image on a thumbnail tap and back to
 * thumbnails on a close tap. The constructor pairs each image path with its list position in the
 * view model that serves as binding context. A shared isTapped flag ignores taps arriving while
 * another handler runs, and orientation changes widen the close icon's right margin in landscape.
 */
using System.Collections.Generic;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.ViewModels.Statistics;
using Pelberia.Mobile.Models.NewsFeed;
using System.Linq;
using Xamarin.Forms.Internals;
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile.Views.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageGalleryPage : ContentPage
    {
        /// <summary>
        /// In BackButtonPressed it stays set until the modal pop completes, so repeated back taps
        /// pop only once.
        /// </summary>
        bool isTapped;
        readonly ImageGalleryViewModel viewModel = new ImageGalleryViewModel();

        public ImageGalleryPage(List<string> images)
        {
            InitializeComponent();
            // For example, the third path gets Index 2.
            viewModel.Images = images.Select((image, index) => { return new ImageTemplateModel { Image = image, Index = index }; }).ToList();
            BindingContext = viewModel;
            DependencyService.Get<IDeviceOrientationServiceLocator>().Service.OrientationChanged += Service_OrientationChanged;
        }

        async void BackButtonPressed(object sender, System.EventArgs eventArgs)
        {
            if (isTapped)
                return;

            isTapped = true;

            await Navigation.PopModalAsync();

            isTapped = false;
        }

        void closeButton_tapped(object sender, System.EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            viewModel.IsVisibleThumbnail = true;
            // -1 means no image is selected.
            viewModel.SelectedIndex = -1;

            isTapped = false;
        }

        private void Service_OrientationChanged(object sender, System.EventArgs e)
        {
            if (DependencyService.Get<IDeviceOrientationServiceLocator>().Service.IsLandscape)
                lblCloseIcon.Margin = new Thickness(0, 10, 40, 0);
            else
                lblCloseIcon.Margin = new Thickness(0, 10, 20, 0);
        }

        void thumbnail_tapped(object sender, System.EventArgs e)
        {
            if (isTapped)
                return;

            if (!(e is TappedEventArgs tappedEvent))
                return;

            isTapped = true;

            // The cast requires the tap parameter to be a boxed int.
            viewModel.SelectedIndex = (int)tappedEvent.Parameter;
            viewModel.IsVisibleThumbnail = false;

            isTapped = false;
        }
    }
}
