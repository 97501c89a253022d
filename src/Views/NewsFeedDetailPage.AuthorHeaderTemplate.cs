/*
 * Builds a data template for rows that show an author header. Each row has a round, bordered
 * avatar in a fixed 50-unit column, with the bound complete name above the username beside it. The
 * template's styles, fonts and converter come from FindResource, which checks the page's resources
 * first and then the application's.
 */
using Pelberia.Mobile.ViewModels.NewsFeed;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
	public partial class NewsFeedDetailPage : ContentPage
	{
		private DataTemplate CreateAuthorHeaderTemplate()
		{
			// The factory runs for each created row, so every row gets its own controls, bound to
			// that row's binding context.
			return new DataTemplate(() =>
			{
				var headerGrid = new Grid();
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				// Auto lets the names column take only the width its labels need.
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				// A corner radius of 25 is half the 50-unit size, so the frame is drawn as a
				// circle.
				var avatarFrame = new PancakeView
				{
					CornerRadius = new CornerRadius(25),
					BackgroundColor = Color.White,
					HeightRequest = 50d,
					WidthRequest = 50d,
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

				var placeholderIcon = new Label
				{
					FontSize = 30d,
					TextColor = Color.FromHex("#CCCCCC"),
					HorizontalTextAlignment = TextAlignment.Center,
					Style = (Style)FindResource("FontAwesomeIconFill"),
					Text = "\uF007"
				};
				// The icon and the image bind to the same flag, one of them through the negating
				// converter, so only one of them is visible at a time.
				placeholderIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
				avatarStack.Children.Add(placeholderIcon);

				var profileImage = new Image
				{
					StyleId = "profileImage",
					Aspect = Aspect.AspectFill
				};
				profileImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture"));
				var profileImageSource = new UriImageSource();
				profileImageSource.SetBinding(UriImageSource.UriProperty, new Binding("ProfilePicture"));
				// With caching off, the picture is fetched again rather than served from the image
				// cache.
				profileImageSource.CachingEnabled = false;
				profileImage.Source = profileImageSource;
				avatarStack.Children.Add(profileImage);

				avatarFrame.Content = avatarStack;
				headerGrid.Children.Add(avatarFrame);

				var namesStack = new StackLayout();
				Grid.SetRow(namesStack, 0);
				Grid.SetColumn(namesStack, 1);

				var completeNameLabel = new Label
				{
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.End,
					FontFamily = (string)FindResource("Montserrat-SemiBold")
				};
				completeNameLabel.SetBinding(Label.TextProperty, new Binding("CompleteName"));
				namesStack.Children.Add(completeNameLabel);

				var usernameLabel = new Label
				{
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Start,
					FontFamily = (string)FindResource("Montserrat-Regular")
				};
				usernameLabel.SetBinding(Label.TextProperty, new Binding("Username"));
				namesStack.Children.Add(usernameLabel);

				headerGrid.Children.Add(namesStack);
				return headerGrid;
			});
		}

		private object FindResource(string key)
		{
			// Page resources win over application resources when both define the key. A key found
			// in neither yields null, which the casts above pass on as a null style, converter or
			// font.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
