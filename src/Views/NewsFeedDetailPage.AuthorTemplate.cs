/*
 * Builds, in code, the row template for a list of people. Each row has a round 50-unit picture
 * frame on the left, showing either the picture from the bound ProfilePicture URI or a placeholder
 * icon, and the bound CompleteName on the right. Styles, fonts and converters are looked up first
 * in the page's own resources and then in the application's.
 */
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class NewsFeedDetailPage : ContentPage
    {
        private DataTemplate CreateLikeItemTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // controls and bindings.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var placeholderLabel = new Label
                {
                    FontSize = 30,
                    TextColor = Color.FromHex("#CCCCCC"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindTemplateResource("FontAwesomeIconFill"),
                    Text = "\uF007"
                };
                // The icon binds to HasProfilePicture through the negating converter, while the
                // image binds to the flag itself, so the two alternate in the same stack.
                placeholderLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("HasProfilePicture", converter: (IValueConverter)FindTemplateResource("NegateBooleanConverter")));

                var profileImage = new Image
                {
                    StyleId = "profileImage",
                    Aspect = Aspect.AspectFill
                };
                profileImage.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture");

                // With caching off, each realized cell fetches its picture from the URI again
                // instead of reusing a stored copy.
                var profileImageSource = new UriImageSource { CachingEnabled = false };
                profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");
                profileImage.Source = profileImageSource;

                var pictureStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                pictureStack.Children.Add(placeholderLabel);
                pictureStack.Children.Add(profileImage);

                // A corner radius of 25 is half the 50-unit height and width, which turns the
                // frame into a circle that fits the 50-unit first column.
                var pictureFrame = new PancakeView
                {
                    CornerRadius = 25,
                    BackgroundColor = Color.White,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Border = new Border { Color = Color.FromHex("#CCCCCC"), Thickness = 4 },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = pictureStack
                };
                Grid.SetColumn(pictureFrame, 0);
                grid.Children.Add(pictureFrame);

                var nameLabel = new Label
                {
                    Padding = new Thickness(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)FindTemplateResource("Montserrat-Medium"),
                    FontSize = 14
                };
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "CompleteName");
                // Because this is a dynamic resource, the name colour follows any later change to
                // the PelberiaColor resource.
                nameLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                grid.Children.Add(nameLabel);

                return grid;
            });
        }

        /// <summary>
        /// Returns null when neither dictionary holds the key, and the callers' casts then pass
        /// null on to the control.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Reached only when the page lacks the key, so page-level entries override
            // application-wide ones.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
