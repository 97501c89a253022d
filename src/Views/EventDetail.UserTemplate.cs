/*
 * Builds in code the layout for one user entry on the event detail page: a 50-unit picture frame
 * beside a stack holding the full name and the username, all bound to the binding context the
 * caller supplies. The frame holds a placeholder icon and the profile image, whose visibility both
 * follow HasProfilePicture, the icon's through a resource converter. Styles, fonts and that
 * converter are read from application resources, so those keys must exist before the method runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
	public partial class EventDetail : ContentPage
	{
		object LoadDataTemplate()
		{
			object outputTemplate = null;

			var iconLabel = new Label
			{
				FontSize = 30,
				TextColor = Color.FromRgba(0.8, 0.8, 0.8, 1),
				HorizontalTextAlignment = TextAlignment.Center,
				Style = Application.Current.Resources["FontAwesomeIconFill"] as Style,
				Text = "\uF007"
			};
			iconLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture", converter: Application.Current.Resources["NegateBooleanConverter"] as IValueConverter));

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

			var completeNameLabel = new Label
			{
				FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"],
				VerticalTextAlignment = TextAlignment.End
			};
			completeNameLabel.SetBinding(Label.TextProperty, new Binding("CompleteName"));

			var usernameLabel = new Label
			{
				FontFamily = (string)Application.Current.Resources["Montserrat-Regular"],

				VerticalTextAlignment = TextAlignment.Start
			};
			usernameLabel.SetBinding(Label.TextProperty, new Binding("Username"));

			var pictureView = new PancakeView
			{
				HeightRequest = 50,
				WidthRequest = 50,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.White,
				CornerRadius = 25,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Border = new Border { Color = Color.FromRgba(0.8, 0.8, 0.8, 1), Thickness = 4 },
				Content = new StackLayout
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Children = {
						iconLabel,
						profileImage
					}
				}
			};

			var namesLayout = new StackLayout
			{
				Children =
					{
						completeNameLabel,
						usernameLabel
					}
			};

			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = 50},
					new ColumnDefinition {Width = GridLength.Auto }
				}
			};
			grid.Children.Add(pictureView, 0, 0);
			grid.Children.Add(namesLayout, 1, 0);

			outputTemplate = grid;

			return outputTemplate;
		}
	}
}
