/*
 * Builds the row template for a user list: a round 50-unit avatar frame in the first grid column
 * and a stack holding the user's full name and username in the second. The avatar stacks an icon
 * label and a profile image whose visibility both depend on HasProfilePicture. All bindings
 * resolve against each item's BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Pelberia.Mobile.Views.NewsFeed
{
	public partial class NewsFeedListView : ContentView
	{
		/// <summary>
		/// The factory lambda runs once per realized item, so every row gets its own controls and
		/// bindings.
		/// </summary>
		public static DataTemplate DataTemplate = new DataTemplate(() =>
		{
			Grid grid = new Grid()
			{
				ColumnDefinitions =
					{
						new ColumnDefinition{ Width = 50},
						new ColumnDefinition{ Width = GridLength.Auto}
					}
			};

			// CornerRadius 25 is half of the 50 width and height, which makes the frame a circle.
			Xamarin.Forms.PancakeView.PancakeView pancakeView = new Xamarin.Forms.PancakeView.PancakeView()
			{
				CornerRadius = 25,
				BackgroundColor = Color.White,
				HeightRequest = 50,
				WidthRequest = 50,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Border = ((IMarkupExtension<Xamarin.Forms.PancakeView.Border>)new Xamarin.Forms.PancakeView.BorderMarkupExtension()
				{
					Color = Color.FromRgb(204, 204, 204),
					Thickness = 4

				}).ProvideValue(null),
				VerticalOptions = LayoutOptions.CenterAndExpand

			};
			Grid.SetRow(pancakeView, 0);
			Grid.SetColumn(pancakeView, 0);

			StackLayout stackLayout = new StackLayout()
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				
			};

			// With caching off, the profile picture is fetched again from its URI rather than
			// served from the image cache.
			UriImageSource profileImageSource = new UriImageSource
			{
				CachingEnabled = false
			};
			profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfilePicture");

			Image profileImage = new Image()
			{
				StyleId = "profileImage",
				Aspect = Aspect.AspectFill,
				Source = profileImageSource

			};
			profileImage.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture");

			Label label = new Label()
			{
				TextColor = Color.FromRgb(204, 204, 204),
				FontSize = Convert.ToDouble("30"),
				HorizontalTextAlignment = TextAlignment.Center,
				Style = Application.Current.Resources["FontAwesomeIconFill"] as Style,
				Text = "\uF007",
			};
			// The icon label shows HasProfilePicture passed through the application's
			// NegateBooleanConverter, while the image binds to it directly.
			label.SetBinding(VisualElement.IsVisibleProperty, "HasProfilePicture",
				converter: Application.Current.Resources["NegateBooleanConverter"] as IValueConverter);

			stackLayout.Children.Add(label);
			stackLayout.Children.Add(profileImage);

			pancakeView.Content = stackLayout;
			grid.Children.Add(pancakeView);

			Label completeNameLabel = new Label
			{
				FontFamily = Application.Current.Resources["Montserrat-SemiBold"] as String,
				TextColor = Color.Black,
				VerticalTextAlignment = TextAlignment.End,
			};
			completeNameLabel.SetBinding(Label.TextProperty, "CompleteName");

			Label usernameLabel = new Label
			{
				FontFamily = Application.Current.Resources["Montserrat-Regular"] as String,
				TextColor = Color.Black,
				VerticalTextAlignment = TextAlignment.Start,
			};
			usernameLabel.SetBinding(Label.TextProperty, "Username");

			StackLayout detailStack = new StackLayout()
			{
				Children =
					{
						completeNameLabel,
						usernameLabel,
					}
			};
			Grid.SetRow(detailStack, 0);
			Grid.SetColumn(detailStack, 1);

			grid.Children.Add(detailStack);
			return grid;
		});
	}
}
