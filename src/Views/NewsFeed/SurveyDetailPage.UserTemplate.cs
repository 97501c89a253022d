/*
 * Builds, in code, the item template for a user row on the survey detail page. Each row is a
 * two-column grid with a round picture frame on the left and the name and username stacked on the
 * right. Styles, fonts and the converter are looked up in the page's resources first, then in the
 * application's. Every bound item must expose HasProfilePicture, ProfilePicture, CompleteName and
 * Username.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    public partial class SurveyDetailPage : ContentPage
    {
        public SurveyDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page dictionary wins when both dictionaries hold the key; if neither does, the
        /// application indexer throws KeyNotFoundException.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateUserTemplate()
        {
            // The factory runs once per realized item, so each row gets its own controls, and the
            // resources must exist by then.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(50) },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // Placeholder icon shown when the user has no profile picture
                var placeholderIcon = new Label
                {
                    FontSize = 30,
                    TextColor = new Color(0.8, 0.8, 0.8),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("FontAwesomeIconFill"),
                    Text = "\uF007"
                };
                // The icon and the image bind to the same flag, the icon through the negating
                // converter, so only one shows: true shows the image, false shows the icon.
                placeholderIcon.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("HasProfilePicture", converter: (IValueConverter)FindResource("NegateBooleanConverter")));

                // With caching off, the picture is fetched from the URI again rather than served
                // from the cache, so a changed picture at the same address appears.
                var profileSource = new UriImageSource { CachingEnabled = false };
                profileSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");

                var profileImage = new Image
                {
                    Aspect = Aspect.AspectFill,
                    Source = profileSource
                };
                profileImage.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture");

                var pictureLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { placeholderIcon, profileImage }
                };

                // A corner radius of 25 is half the 50-unit height and width, which makes the
                // frame a circle that fits the 50-wide first column.
                var pictureFrame = new PancakeView
                {
                    CornerRadius = new CornerRadius(25),
                    BackgroundColor = Color.White,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Border = new Border { Color = new Color(0.8, 0.8, 0.8), Thickness = 4 },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = pictureLayout
                };
                // The grid declares no rows, so row 0 is its single implicit row.
                Grid.SetRow(pictureFrame, 0);
                Grid.SetColumn(pictureFrame, 0);
                grid.Children.Add(pictureFrame);

                // End alignment here and Start on the username pull the two labels toward their
                // shared edge, keeping them close together.
                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.End,
                    FontFamily = (string)FindResource("Montserrat-SemiBold")
                };
                nameLabel.SetBinding(Label.TextProperty, "CompleteName");

                var usernameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Start,
                    FontFamily = (string)FindResource("Montserrat-Regular")
                };
                usernameLabel.SetBinding(Label.TextProperty, "Username");

                var nameLayout = new StackLayout
                {
                    Children = { nameLabel, usernameLabel }
                };
                Grid.SetRow(nameLayout, 0);
                Grid.SetColumn(nameLayout, 1);
                grid.Children.Add(nameLayout);

                return grid;
            });
        }
    }
}
