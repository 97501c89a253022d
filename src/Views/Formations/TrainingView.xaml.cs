/*
 * Builds the item template for a list of trainings. Each item stacks a loading spinner, a logo
 * image and a progress bar. The logo and percent bind to the item itself. The background colour
 * and the bar's category follow CurrentCategory on this view's own BindingContext. Converters are
 * looked up by key.
 */
using Pelberia.Mobile.Controls.Training;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Formations
{
    public partial class TrainingView : ContentView
    {
        private bool firstLoading = true;

        private DataTemplate CreateTrainingItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 15)
                };
                // Because the binding's source is the view, every item shows the same colour for
                // the current category, whichever item it is.
                layout.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("BindingContext.CurrentCategory",
                        converter: FindConverter("BackgroundColorCategoryConverter"),
                        source: this));

                var image = new Image();

                var loadingIndicator = new ActivityIndicator
                {
                    Color = Color.Black,
                    Scale = 0.3
                };
                // The spinner follows the image's IsLoading, so it shows only while the logo is
                // loading.
                loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading", source: image));
                loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", source: image));
                layout.Children.Add(loadingIndicator);

                image.SetBinding(Image.SourceProperty, "Training.LogoPath");
                layout.Children.Add(image);

                var progressBar = new TrainingProgressBar();
                progressBar.SetValue(Layout.PaddingProperty, new Thickness(15, 10, 15, 10));
                progressBar.SetBinding(TrainingProgressBar.PercentProperty, "Percent");
                progressBar.SetBinding(TrainingProgressBar.CategoryProperty,
                    new Binding("BindingContext.CurrentCategory", source: this));
                layout.Children.Add(progressBar);

                return layout;
            });
        }

        /// <summary>
        /// A key found in the view's resources wins over the application's. The result is null when
        /// neither has the key or the entry is not an IValueConverter.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as IValueConverter;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }

            return null;
        }
    }
}
