/*
 * Builds, in code, the visual tree for a single comment in the news feed list. The tree is a
 * rounded frame holding a header row (a circular profile picture and the author's name), the
 * comment text and its creation time. Most values bind to properties of the item's own binding
 * context, while the tap-name command binds through the list view itself. FindStaticResource
 * supplies styles, fonts and converters by key, looking first up this view's parent chain and then
 * in the application resources.
 */
using Pelberia.Mobile.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    public partial class NewsFeedListView : ContentView
    {
        /// <summary>
        /// Each call creates a new, independent tree, so every list item gets its own controls and
        /// bindings.
        /// </summary>
        object LoadDataTemplate()
        {
            var profileIconLabel = new Label
            {
                FontSize = 30,
                TextColor = Color.FromHex("#cccccc"),
                Text = "\uf007",
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindStaticResource("FontAwesomeIconFill"),
            };
            // The icon binds HasProfilePicture through the NegateBooleanConverter resource, while
            // the image below binds the same flag directly, so the two are driven in opposite ways
            // by one value.
            profileIconLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));

            // With caching turned off, the picture is loaded from its URI rather than reused from
            // the image cache.
            var profileImageSource = new UriImageSource
            {
                CachingEnabled = false,
            };
            profileImageSource.SetBinding(UriImageSource.UriProperty, new Binding("ProfilePicture"));

            var profileImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = profileImageSource,
                StyleId = "profileImage",
            };
            profileImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture"));

            // A 50 by 50 box with a corner radius of 25 (half of 50) gives a circular frame around
            // the icon or image.
            var profilePicture = new Xamarin.Forms.PancakeView.PancakeView
            {
                CornerRadius = new CornerRadius(25),
                BackgroundColor = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Border = new Xamarin.Forms.PancakeView.Border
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
                        profileIconLabel,
                        profileImage
                    }
                }
            };
            // Column 0 is the fixed 50-wide column, which matches the picture's requested width.
            Grid.SetColumn(profilePicture, 0);

            var completeNameLabel = new Label
            {
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)FindStaticResource("Montserrat-SemiBold"),
            };
            completeNameLabel.SetBinding(Label.TextProperty, new Binding("CompleteName"));
            Grid.SetColumn(completeNameLabel, 1);

            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children =
                {
                    profilePicture,
                    completeNameLabel
                }
            };

            var commentLabel = new CommentLabelView();
            commentLabel.SetBinding(CommentLabelView.CommentDetailProperty, new Binding("Details"));
            // The command is not on the comment item, so the binding takes the element named
            // newsFeedListView as its source and follows that element's BindingContext down to the
            // view model.
            commentLabel.SetBinding(CommentLabelView.CommandLabelProperty, new Binding("BindingContext.SocialMediaViewModel.TapUserNameCommand", source: FindByName("newsFeedListView")));

            var createdOnLabel = new Label
            {
                TextColor = Color.Black,
                FontFamily = (string)FindStaticResource("Montserrat-Regular"),
                FontSize = 12,
            };
            // The DisplayDateConverter resource receives the parameter string together with the
            // CreatedOn value.
            createdOnLabel.SetBinding(Label.TextProperty, new Binding("CreatedOn", converter: (IValueConverter)FindStaticResource("DisplayDateConverter"), converterParameter: "g|local"));

            var frame = new Frame
            {
                Padding = new Thickness(5),
                Margin = new Thickness(5),
                CornerRadius = 7,
                HasShadow = false,
                BackgroundColor = Color.FromHex("#DFDFDF"),
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        header,
                        commentLabel,
                        createdOnLabel
                    }
                }
            };

            // A fresh name scope on each frame registers "profileImage" separately for every item,
            // so identical names in different items do not clash.
            var nameScope = new NameScope();
            NameScope.SetNameScope(frame, nameScope);
            ((INameScope)nameScope).RegisterName("profileImage", profileImage);

            return frame;
        }

        /// <summary>
        /// Returns the first match, so a key on the nearest ancestor hides the same key further up
        /// or in the application. When no match is found it returns null, and the callers' casts
        /// then pass null on.
        /// </summary>
        object FindStaticResource(string key)
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visualElement && visualElement.Resources != null && visualElement.Resources.TryGetValue(key, out var value))
                    return value;
            }

            // Application resources are checked only after the whole parent chain has been
            // searched.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;

            return null;
        }
    }
}
