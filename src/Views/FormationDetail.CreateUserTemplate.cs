/*
 * Builds the row template for a list of users on the formation detail page. Each row is a
 * two-column grid with a round avatar on the left and the complete name above the username on the
 * right. The avatar holds a placeholder icon and the profile image. Both are tied to the same
 * HasProfilePicture flag, one through a negating converter, so only one of them shows. Styles,
 * fonts and the converter come from FindResource, which checks the page's resources before the
 * application's.
 */
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views
{
    public partial class FormationDetail : ContentPage
    {
        public FormationDetail()
        {
            InitializeComponent();
        }

        private DataTemplate CreateUserTemplate()
        {
            // The factory runs once for each created item, so every row gets its own controls, and
            // the bindings resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                // Column 0 is fixed at 50 to fit the 50x50 avatar, and column 1 sizes to the name
                // text.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(50) },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // A CornerRadius of 25 is half of the 50 width and height, which makes the frame a
                // circle.
                var avatarFrame = new PancakeView
                {
                    CornerRadius = 25,
                    BackgroundColor = Color.White,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Border = new Border { Color = Color.FromHex("#CCCCCC"), Thickness = 4 },
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(avatarFrame, 0);
                Grid.SetColumn(avatarFrame, 0);

                var avatarStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };

                var placeholderLabel = new Label
                {
                    FontSize = 30,
                    TextColor = Color.FromHex("#CCCCCC"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("FontAwesomeIconFill"),
                    Text = "\uF007"
                };
                // With HasProfilePicture true the placeholder hides and the image shows; with
                // false it is the other way round.
                placeholderLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("HasProfilePicture", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                avatarStack.Children.Add(placeholderLabel);

                var profileImage = new Image
                {
                    StyleId = "profileImage",
                    Aspect = Aspect.AspectFill
                };
                profileImage.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture");
                // Caching is disabled, so the picture is loaded from the bound Uri rather than
                // from the image cache.
                var profileImageSource = new UriImageSource { CachingEnabled = false };
                profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");
                profileImage.Source = profileImageSource;
                avatarStack.Children.Add(profileImage);

                avatarFrame.Content = avatarStack;
                grid.Children.Add(avatarFrame);

                var nameStack = new StackLayout();
                // Row 0, column 1 puts the names beside the avatar.
                Grid.SetRow(nameStack, 0);
                Grid.SetColumn(nameStack, 1);

                var completeNameLabel = new Label
                {
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.End,
                    FontFamily = (string)FindResource("Montserrat-SemiBold")
                };
                completeNameLabel.SetBinding(Label.TextProperty, "CompleteName");
                nameStack.Children.Add(completeNameLabel);

                var usernameLabel = new Label
                {
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Start,
                    FontFamily = (string)FindResource("Montserrat-Regular")
                };
                usernameLabel.SetBinding(Label.TextProperty, "Username");
                nameStack.Children.Add(usernameLabel);

                grid.Children.Add(nameStack);

                return grid;
            });
        }

        /// <summary>
        /// Returns the page's own resource when the key is present. Otherwise it indexes the
        /// application's resources, whose indexer throws if the key is missing there too.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
