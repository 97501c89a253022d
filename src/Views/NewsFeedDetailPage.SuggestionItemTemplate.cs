/*
 * Builds a suggested-user row in code: a circular avatar in a 50-unit column beside a stacked full
 * name and username. All bindings have no explicit source, so they resolve against the
 * BindingContext the row inherits, reading HasProfilePicture, ProfilePicture, CompleteName and
 * Username. It also relies on application resources for the icon style, the negating converter and
 * the two font families.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class NewsFeedDetailPage : ContentPage
    {
        #region Methods

        /// <summary>
        /// Each call builds a new control tree, so no controls or bindings are shared between rows.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Text is a glyph rendered by the icon font set through the FontAwesomeIconFill style.
            var placeholderLabel = new Label
            {
                FontSize = 30,
                TextColor = Color.FromRgba(0.8,0.8,0.8,1),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["FontAwesomeIconFill"],
                Text = "\uF007"
            };
            // Shown only when HasProfilePicture is false, through the negating converter. With the
            // image's binding below, only one of the two is visible at a time.
            placeholderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture", converter: (IValueConverter)Application.Current.Resources["NegateBooleanConverter"]));

            // With caching disabled, the image is fetched from its URI again rather than from a
            // cached copy, so a replaced picture at the same address is shown.
            var profileImageSource = new UriImageSource
            {
                CachingEnabled = false
            };
            profileImageSource.SetBinding(UriImageSource.UriProperty, new Binding("ProfilePicture"));

            var profileImage = new Image
            {
                StyleId = "profileImage",
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };
            profileImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture"));

            // A corner radius of 25 is half the 50×50 size, which makes the frame a circle.
            var avatarView = new PancakeView
            {
                CornerRadius = 25,
                BackgroundColor = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Border = ((IMarkupExtension<Border>)new BorderMarkupExtension { Color = Color.FromRgba(0.8,0.8,0.8,1), Thickness= 4 }).ProvideValue(null),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        placeholderLabel,
                        profileImage
                    }
                }
            };
            // Attached grid positions are read when the view is added to the Grid's children
            // below.
            Grid.SetRow(avatarView, 0);
            Grid.SetColumn(avatarView, 0);

            var completeNameLabel = new Label
            {
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.End,
                FontFamily = Application.Current.Resources["Montserrat-SemiBold"] as string
            };
            completeNameLabel.SetBinding(Label.TextProperty, new Binding("CompleteName"));

            var usernameLabel = new Label
            {
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                FontFamily = Application.Current.Resources["Montserrat-Regular"] as string
            };
            usernameLabel.SetBinding(Label.TextProperty, new Binding("Username"));

            var nameLayout = new StackLayout
            {
                Children =
                {
                    completeNameLabel,
                    usernameLabel
                }
            };
            Grid.SetRow(nameLayout, 0);
            Grid.SetColumn(nameLayout, 1);

            return new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        // This width matches the avatar's 50-unit width. The Auto column fits the
                        // wider of the two names. With no row definitions, both children share the
                        // single default row 0.
                        Width = 50
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                },
                Children =
                {
                    avatarView,
                    nameLayout
                }
            };
        }

        #endregion
    }
}
