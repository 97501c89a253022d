/*
 * Builds in code the template for one list row: a round 50-by-50 avatar column beside an
 * auto-width name column. Styles, converters and fonts come through FindResource. Every binding is
 * a path on the row's binding context, so each item must expose HasProfilePicture, ProfilePicture
 * and CompleteName.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    public partial class NewsFeedListView : ContentView
    {
        /// <summary>
        /// Checks this view's Resources first, so a local key shadows an application key with the
        /// same name. If there is no current Application, the result is null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current?.Resources[key];
        }

        private View CreateUserItemView()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // A corner radius of 25 is half of the 50-by-50 size, so the frame renders as a
            // circle.
            var frame = new PancakeView
            {
                CornerRadius = new CornerRadius(25),
                BackgroundColor = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Border = new Border { Color = Color.FromHex("#CCCCCC"), Thickness = 4 },
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(frame, 0);

            var stack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            var placeholderIcon = new Label
            {
                FontSize = 30,
                TextColor = Color.FromHex("#CCCCCC"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("FontAwesomeIconFill"),
                Text = "\uF007"
            };
            // The converter inverts HasProfilePicture, so only one of the icon and the image below
            // is shown. The icon appears when the value is false, and the image when it is true.
            placeholderIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("HasProfilePicture", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
            stack.Children.Add(placeholderIcon);

            var profileImage = new Image
            {
                StyleId = "profileImage",
                Aspect = Aspect.AspectFill
            };
            profileImage.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture");
            // With caching off, the picture is fetched again from ProfilePicture instead of being
            // reused from the image cache.
            var profileSource = new UriImageSource { CachingEnabled = false };
            profileSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");
            profileImage.Source = profileSource;
            stack.Children.Add(profileImage);

            frame.Content = stack;
            grid.Children.Add(frame);

            var nameLabel = new Label
            {
                Padding = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)FindResource("Montserrat-Medium"),
                FontSize = 14
            };
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "CompleteName");
            // Unlike the one-time FindResource lookups, a dynamic resource keeps the colour in
            // step with later changes to PelberiaColor.
            nameLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            grid.Children.Add(nameLabel);

            // Each row's grid gets its own name scope, so "profileImage" can be looked up by name
            // inside that row without clashing with other rows.
            var nameScope = new NameScope();
            NameScope.SetNameScope(grid, nameScope);
            ((INameScope)nameScope).RegisterName("profileImage", profileImage);

            return grid;
        }
    }
}
