/*
 * Builds, in code, the visual tree for one "like" entry on the news feed detail page: a round
 * 50-unit avatar and a name label side by side in a two-column grid. All bindings resolve against
 * the row's binding context, reading HasProfilePicture, ProfilePicture and CompleteName. The
 * avatar stacks a placeholder glyph and the profile image, and exactly one of them is visible at a
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedDetailPage : ContentPage
    {
        /// <summary>
        /// Each call creates a fresh, independent tree, so it can serve as a per-item template
        /// factory. The styles, converter and font it reads must already be present in the
        /// application resources.
        /// </summary>
        private object LoadDataTemplate()
        {
            var placeholderIcon = new Label
            {
                FontSize = 30,
                TextColor = Color.FromHex("#cccccc"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["FontAwesomeIconFill"],
                Text = "\uf007"
            };
            // The negating converter makes this the inverse of the profile image's visibility, so
            // the glyph shows only when HasProfilePicture is false.
            placeholderIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Converter = Application.Current.Resources["NegateBooleanConverter"] as IValueConverter,
                Path = "HasProfilePicture"
            });

            // Caching is off, so each bound URI is fetched again rather than read from the image
            // cache.
            var profileImageSource = new UriImageSource
            {
                CachingEnabled = false
            };
            profileImageSource.SetBinding(UriImageSource.UriProperty, new Binding { Path = "ProfilePicture" });

            var profileImage = new Image
            {
                StyleId = "profileImage",
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };
            profileImage.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "HasProfilePicture" });

            var avatar = new PancakeView
            {
                CornerRadius = 25,
                BackgroundColor = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Border = new Border
                {
                    Color = Color.FromHex("#cccccc"),
                    Thickness = 4,
                },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        placeholderIcon,
                        profileImage,
                    }
                }
            };
            // The avatar's 50-unit width matches the fixed width of column 0.
            Grid.SetColumn(avatar, 0);

            var nameLabel = new Label
            {
                Padding = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = Application.Current.Resources["Montserrat-Medium"] as string,
                FontSize = 14
            };
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding { Path = "CompleteName" });
            // A dynamic resource re-applies the colour whenever the resource "PelberiaColor" is
            // replaced at runtime.
            nameLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");

            var grid = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(50)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    }
                },
                Children =
                {
                    avatar,
                    nameLabel
                }
            };

            // A new scope per tree lets FindByName("profileImage") on this grid find its own image
            // without clashing with other rows.
            var nameScope = new NameScope();
            NameScope.SetNameScope(grid, nameScope);
            nameScope.RegisterName("profileImage", profileImage);

            return grid;
        }
    }
}
