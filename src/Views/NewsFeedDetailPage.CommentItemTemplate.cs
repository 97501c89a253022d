/*
 * Builds, in code, the view template for each comment on the news feed detail page and hides the
 * shell navigation and tab bars when the page appears. Each comment card is a frame holding a
 * header (a round avatar and the author's name), the comment text and a formatted date. All of
 * these bind to the comment item, except the user-name tap command, which binds to the page's own
 * binding context. Styles, fonts and converters come from FindResource, which looks in the page's
 * resources before the application's.
 */
using Pelberia.Mobile.Constants;
using Pelberia.Mobile.CustomControl;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.ViewModels.Object;
using Pelberia.Mobile.Views.Base;

using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class NewsFeedDetailPage : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Hides this page's navigation bar and the tab bar of the current Shell each time the
            // page appears.
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(Shell.Current, false);
        }

        private DataTemplate CreateCommentItemTemplate()
        {
            // The factory runs once per displayed item, so each comment gets its own controls and
            // FindResource lookups, bound to that item's BindingContext.
            return new DataTemplate(() =>
            {
                var placeholderIcon = new Label
                {
                    FontSize = 30,
                    TextColor = Color.FromHex("#CCCCCC"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = FindResource("FontAwesomeIconFill") as Style,
                    Text = "\uF007"
                };
                // The placeholder binds HasProfilePicture through the negating converter, and the
                // image binds the same flag directly, so the two take opposite visibility.
                placeholderIcon.SetBinding(Label.IsVisibleProperty, new Binding("HasProfilePicture", converter: FindResource("NegateBooleanConverter") as IValueConverter));

                // Caching is off, so the picture is fetched from its Uri on each load.
                var profileImageSource = new UriImageSource { CachingEnabled = false };
                profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");

                var profileImage = new Image
                {
                    Aspect = Aspect.AspectFill,
                    Source = profileImageSource
                };
                profileImage.SetBinding(Image.IsVisibleProperty, "HasProfilePicture");

                var avatarLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                avatarLayout.Children.Add(placeholderIcon);
                avatarLayout.Children.Add(profileImage);

                // A radius of 25 is half the 50 by 50 size, which makes the bordered avatar a
                // circle.
                var avatar = new PancakeView
                {
                    CornerRadius = new CornerRadius(25),
                    BackgroundColor = Color.White,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Border = new Border { Color = Color.FromHex("#CCCCCC"), Thickness = 4 },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = avatarLayout
                };
                Grid.SetColumn(avatar, 0);

                var nameLabel = new Label
                {
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = FindResource("Montserrat-SemiBold") as string
                };
                nameLabel.SetBinding(Label.TextProperty, "CompleteName");
                Grid.SetColumn(nameLabel, 1);

                var header = new Grid();
                // The first column is a fixed 50 to match the avatar width, and the name column
                // sizes to its text.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                header.Children.Add(avatar);
                header.Children.Add(nameLabel);

                var commentLabel = new CommentLabelView();
                commentLabel.SetBinding(CommentLabelView.CommentDetailProperty, "Details");
                // The command is looked up through the element named newsFeedDetail, so the path
                // starts at that element's BindingContext rather than at the comment item.
                commentLabel.SetBinding(CommentLabelView.CommandLabelProperty, new Binding("BindingContext.SocialMediaViewModel.TapUserNameCommand", source: FindByName("newsFeedDetail")));

                var dateLabel = new Label
                {
                    TextColor = Color.Black,
                    FontFamily = FindResource("Montserrat-Regular") as string,
                    FontSize = 12
                };
                // The "g|local" string goes to the converter unchanged as its parameter.
                dateLabel.SetBinding(Label.TextProperty, new Binding("CreatedOn", converter: FindResource("DisplayDateConverter") as IValueConverter, converterParameter: "g|local"));

                var body = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                body.Children.Add(header);
                body.Children.Add(commentLabel);
                body.Children.Add(dateLabel);

                return new Frame
                {
                    Padding = 5,
                    Margin = 5,
                    CornerRadius = 7,
                    HasShadow = false,
                    BackgroundColor = Color.FromHex("#DFDFDF"),
                    Content = body
                };
            });
        }

        /// <summary>
        /// Returns the page resource for the key, then the application resource, and otherwise
        /// null. Callers cast with "as", so a missing or mistyped resource gives a null style,
        /// converter or font family instead of throwing.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;

            if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
