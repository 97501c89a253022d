/*
 * Holds a list of images with a selected index and a thumbnail-visibility switch, each raising a
 * change notification when set. It loads nothing itself, so callers fill Images and choose the
 * index.
 */
using Pelberia.Mobile.Models.NewsFeed;
using System.Collections.Generic;

namespace Pelberia.Mobile.ViewModels.Statistics
{
    public class ImageGalleryViewModel : BaseViewModel
    {
        private List<ImageTemplateModel> images;
        private int selectedIndex;

        public List<ImageTemplateModel> Images
        {
            get => images;
            set
            {
                images = value;
                NotifyPropertyChanged(nameof(Images));
            }
        }

        public bool IsVisibleThumbnail
        {
            get => isVisibleThumbail;
            set
            {
                isVisibleThumbail = value;
                NotifyPropertyChanged(nameof(IsVisibleThumbnail));
            }
        }

        /// <summary>
        /// Defaults to true, so thumbnails show until something turns them off.
        /// </summary>
        private bool isVisibleThumbail=true;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                NotifyPropertyChanged(nameof(SelectedIndex));
            }
        }

        public ImageGalleryViewModel()
        {
        }
    }
}
