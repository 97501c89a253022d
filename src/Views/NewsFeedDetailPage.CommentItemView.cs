/*
 * Builds in code the view for one comment on the news feed detail page: a grey rounded frame
 * holding a header row (round avatar plus commenter name), the comment body and a formatted
 * creation date. Each shown value comes from a binding against the item's binding context. Styles,
 * fonts and converters are looked up by key, first in the page's resources and then in the
 * application's. The avatar switches between a placeholder icon and the profile image on the same
 * HasProfilePicture value.
 */
using Pelberia.Mobile.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class NewsFeedDetailPage : ContentPage
    {
        /// <summary>
        /// Creates the control
        /// </summary>
        public NewsFeedDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when neither dictionary holds the key, so the casts at the call sites also
        /// yield null: a missing converter means the binding runs without one, and a missing style
        /// or font family leaves the default.
        /// </summary>
        private object FindResource(string key)
        {
            // The page is checked first, so a key defined on the page shadows the same key in the
            // application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Each call returns a fresh, unshared view tree, so it can serve as the template for every
        /// comment item.
        /// </summary>
        private View CreateCommentItemView()
        {
            var placeholderIcon = new Label
            {
                TextColor = Color.FromRgb(204, 204, 204),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("FontAwesomeIconFill"),
                Text = "\uF007"
            };
            // The placeholder binds HasProfilePicture through NegateBooleanConverter, while the
            // image below binds the raw value, so the two alternate as that property changes.
            placeholderIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("HasProfilePicture", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
            placeholderIcon.FontSize = 30;

            // With caching off, the image is fetched from ProfilePicture each time rather than
            // served from the image cache.
            var profileImageSource = new UriImageSource { CachingEnabled = false };
            profileImageSource.SetBinding(UriImageSource.UriProperty, new Binding("ProfilePicture"));

            var profileImage = new Image
            {
                StyleId = "profileImage",
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };
            profileImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture"));

            var pictureLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children = { placeholderIcon, profileImage }
            };

            // A corner radius of 25 on a 50 by 50 view draws it as a circle, and 50 also matches
            // the width of the grid's first column.
            var pictureFrame = new PancakeView
            {
                CornerRadius = 25,
                BackgroundColor = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Border = new Border { Color = Color.FromRgb(204, 204, 204), Thickness = 4 },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = pictureLayout
            };
            Grid.SetColumn(pictureFrame, 0);

            var nameLabel = new Label
            {
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)FindResource("Montserrat-SemiBold")
            };
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("CompleteName"));

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            headerGrid.Children.Add(pictureFrame);
            headerGrid.Children.Add(nameLabel);

            var commentLabel = new CommentLabelView();
            commentLabel.SetBinding(CommentLabelView.CommentDetailProperty, new Binding("Details"));
            // With source set to the page, the path starts at the page rather than the comment
            // item, so the command comes from the page's view model and not from the comment.
            commentLabel.SetBinding(CommentLabelView.CommandLabelProperty,
                new Binding("BindingContext.SocialMediaViewModel.TapUserNameCommand", source: this));

            var dateLabel = new Label
            {
                TextColor = Color.Black,
                FontFamily = (string)FindResource("Montserrat-Regular")
            };
            // The parameter string is passed unchanged to DisplayDateConverter, which decides how
            // CreatedOn is formatted.
            dateLabel.SetBinding(Label.TextProperty,
                new Binding("CreatedOn", converter: (IValueConverter)FindResource("DisplayDateConverter"), converterParameter: "g|local"));
            dateLabel.FontSize = 12;

            var contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { headerGrid, commentLabel, dateLabel }
            };

            var itemFrame = new Frame
            {
                Padding = new Thickness(5),
                Margin = new Thickness(5),
                CornerRadius = 7,
                HasShadow = false,
                BackgroundColor = Color.FromRgb(223, 223, 223),
                Content = contentLayout
            };

            // Each item gets its own name scope, so every item can register "profileImage" without
            // clashing with other items or with the page's names.
            var nameScope = new NameScope();
            NameScope.SetNameScope(itemFrame, nameScope);
            ((INameScope)nameScope).RegisterName("profileImage", profileImage);

            return itemFrame;
        }
    }
}
