/*
 * Builds, in code, the item template the news feed list uses for each comment: a grey rounded card
 * with a header row of avatar and name, then the comment body, then a creation date. Each control
 * binds to a property of the comment item (HasProfilePicture, ProfilePicture, CompleteName,
 * Details, CreatedOn), except the user-name tap command, which comes from the list view's own
 * binding context. Styles, fonts and converters come through GetResource, which checks this view's
 * resources before the application's, so those keys must exist in one of them when a row is built.
 */
using Pelberia.Mobile.CustomControl;
using Pelberia.Mobile.Infrastructure;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Entities;
using Pelberia.Mobile.Models.Enums;
using Pelberia.Mobile.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.Common;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.ViewModels.Course;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
        private DataTemplate CreateCommentTemplate()
        {
            // The factory runs for each realized row, so each comment gets its own controls, and
            // their bindings resolve against that row's item.
            return new DataTemplate(() =>
            {
                var placeholderLabel = new Label
                {
                    FontSize = 30,
                    TextColor = Color.FromHex("#CCCCCC"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)GetResource("FontAwesomeIconFill"),
                    Text = "\uF007"
                };
                // The placeholder and the photo get opposite visibility from HasProfilePicture, so
                // exactly one of them shows in the avatar; the glyph is drawn through the
                // FontAwesomeIconFill style.
                placeholderLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("HasProfilePicture", converter: (IValueConverter)GetResource("NegateBooleanConverter")));

                var profileImage = new Image
                {
                    StyleId = "profileImage",
                    Aspect = Aspect.AspectFill
                };
                profileImage.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture");
                // With caching off, each binding loads the ProfilePicture URI again instead of
                // reusing a stored copy.
                var profileSource = new UriImageSource { CachingEnabled = false };
                profileSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");
                profileImage.Source = profileSource;

                // A corner radius of 25 on a 50 by 50 box, half the side, rounds the avatar into a
                // circle with a 4-unit grey border.
                var avatarView = new PancakeView
                {
                    CornerRadius = new CornerRadius(25),
                    BackgroundColor = Color.White,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Border = new Border { Color = Color.FromHex("#CCCCCC"), Thickness = 4 },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Children = { placeholderLabel, profileImage }
                    }
                };
                Grid.SetColumn(avatarView, 0);

                var nameLabel = new Label
                {
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)GetResource("Montserrat-SemiBold")
                };
                nameLabel.SetBinding(Label.TextProperty, "CompleteName");
                Grid.SetColumn(nameLabel, 1);

                // The first column is fixed at 50 to match the avatar width; the second is Auto,
                // so it sizes to the name text.
                var headerGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(50) },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                headerGrid.Children.Add(avatarView);
                headerGrid.Children.Add(nameLabel);

                var commentView = new CommentLabelView();
                commentView.SetBinding(CommentLabelView.CommentDetailProperty, "Details");
                // The source is newsFeedListView, so the path goes through that element's
                // BindingContext to the social media view model; without it the path would be
                // looked up on the comment item.
                commentView.SetBinding(CommentLabelView.CommandLabelProperty,
                    new Binding("BindingContext.SocialMediaViewModel.TapUserNameCommand", source: newsFeedListView));

                var dateLabel = new Label
                {
                    TextColor = Color.Black,
                    FontFamily = (string)GetResource("Montserrat-Regular"),
                    FontSize = 12
                };
                // The converter gets the literal "g|local" as its parameter; DisplayDateConverter
                // decides how to read it.
                dateLabel.SetBinding(Label.TextProperty,
                    new Binding("CreatedOn", converter: (IValueConverter)GetResource("DisplayDateConverter"), converterParameter: "g|local"));

                return new Frame
                {
                    Padding = 5,
                    Margin = 5,
                    CornerRadius = 7,
                    HasShadow = false,
                    BackgroundColor = Color.FromHex("#DFDFDF"),
                    Content = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children = { headerGrid, commentView, dateLabel }
                    }
                };
            });
        }

        /// <summary>
        /// Checks this view's Resources first, then the application's. The application dictionary
        /// is read by indexer without TryGetValue, so a key found in neither place fails there
        /// instead of returning null.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
