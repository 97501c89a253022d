/*
 * Builds the visual for one comment entirely in code: a flat grey card holding a header row (round
 * avatar plus name), the comment body and a timestamp. Every shown value comes from bindings on
 * the item's binding context, such as HasProfilePicture, ProfilePicture, CompleteName, Details and
 * CreatedOn, so one layout serves any comment item. Styles, fonts and converters are read from
 * application resources by key, so those keys must exist before this runs.
 */
using System;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.CustomControl;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormationDetail : ContentPage
    {
        /// <summary>
        /// Each call builds a fresh control tree, so no controls are shared between the items that
        /// use it.
        /// </summary>
        private object LoadCommentTemplate()
        {
            var placeholderIcon = new Label()
            {
                Text = "\uf007",
                FontSize = 30,
                TextColor = Color.FromHex("#CCCCCC"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["FontAwesomeIconFill"]
            };
            // Together with the binding on the photo below, this swaps the placeholder icon and
            // the photo: the icon shows when HasProfilePicture is false through the negating
            // converter, and the photo shows when it is true.
            placeholderIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture",
                converter: (IValueConverter)Application.Current.Resources["NegateBooleanConverter"]));

            // With caching off, the picture is fetched from its URI again rather than reused from
            // the image source's cache, so a new picture at the same address appears.
            var profileImageSource = new UriImageSource()
            {
                CachingEnabled = false
            };
            profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");

            var profileImage = new Image()
            {
                StyleId = "profileImage",
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };
            profileImage.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture");

            // A side of 50 and a corner radius of 25, half the side, make the avatar a circle that
            // clips the square photo.
            var avatar = new PancakeView()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 50,
                WidthRequest = 50,
                CornerRadius = new CornerRadius(25),
                BackgroundColor = Color.White,
                Border = new Border { Color = Color.FromHex("#CCCCCC"), Thickness = 4 },
                Content = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        placeholderIcon,
                        profileImage
                    }
                }
            };

            var nameLabel = new Label()
            {
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"]
            };
            nameLabel.SetBinding(Label.TextProperty, "CompleteName");

            // The first column is fixed at 50 to match the avatar's width, and the second sizes
            // itself to the name.
            var header = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            header.Children.Add(avatar, 0, 0);
            header.Children.Add(nameLabel, 1, 0);

            var comment = new CommentLabelView();
            comment.SetBinding(CommentLabelView.CommentDetailProperty, "Details");
            // The tap command comes from the element named trainingDetail, not from the comment
            // item, so that element must be found by name when this method runs.
            comment.SetBinding(CommentLabelView.CommandLabelProperty, new Binding(
                "BindingContext.SocialMediaViewModel.TapUserNameCommand",
                source: FindByName("trainingDetail")));

            var dateLabel = new Label()
            {
                TextColor = Color.Black,
                FontFamily = (String)Application.Current.Resources["Montserrat-Regular"],
                FontSize = 12
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("CreatedOn",
                converter: (IValueConverter)Application.Current.Resources["DisplayDateConverter"],
                converterParameter: "g|local"));

            // The card's padding, margin and corner radius set it apart from neighbouring
            // comments, and the header, body and date stack vertically inside it.
            return new Frame()
            {
                Padding = new Thickness(5),
                Margin = new Thickness(5),
                HasShadow = false,
                BackgroundColor = Color.FromHex("#DFDFDF"),
                CornerRadius = 7,
                Content = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        header,
                        comment,
                        dateLabel
                    }
                }
            };
        }
    }
}
