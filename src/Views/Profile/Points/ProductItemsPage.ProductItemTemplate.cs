/*
 * Builds the visual tree for one product entry in code: a padded StackLayout holding a bordered
 * Frame, which holds a three-row Grid. Row 0 shows the category across both columns. Row 1 puts
 * the product image beside a stack of name, points and description. Row 2 holds an add-to-cart
 * button. Text and image values come from bindings on the item's properties. Colors are dynamic
 * resources, while fonts are looked up once through FindStaticResource, which checks root's
 * resources before the application's.
 */
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile.Points
{
    public partial class ProductItemsPage : ContentPage
    {
		private sealed partial class ProductItemTemplate
		{
			/// <summary>
			/// Each call creates a fresh set of views, so every item gets its own controls. The
			/// bindings have no source, so they resolve against whatever BindingContext the
			/// returned container receives.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var container = new StackLayout
				{
					Padding = new Thickness(5.0, 0.0),
					VerticalOptions = LayoutOptions.StartAndExpand
				};

				var frame = new Frame
				{
					Padding = new Thickness(10.0, 5.0),
					CornerRadius = 7f,
					HasShadow = false,
					BackgroundColor = Color.Transparent
				};
				// The color is a dynamic resource, so a later change to PelberiaColor repaints the
				// border; the fonts below are fixed at build time.
				frame.SetDynamicResource(Frame.BorderColorProperty, "PelberiaColor");
				frame.VerticalOptions = LayoutOptions.StartAndExpand;

				// The first column's fixed 70 width matches the 70x70 image placed in it. All rows
				// are Auto, so each row sizes to its content.
				var grid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(70.0) },
						new ColumnDefinition { Width = GridLength.Star }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					}
				};

				var categoryLabel = new Label();
				Grid.SetRow(categoryLabel, 0);
				Grid.SetColumn(categoryLabel, 0);
				// The category label spans both columns so it can use the full row width above the
				// image and the details.
				Grid.SetColumnSpan(categoryLabel, 2);
				categoryLabel.SetBinding(Label.TextProperty, new Binding("CategoryName"));
				categoryLabel.FontSize = 14.0;
				categoryLabel.FontAttributes = FontAttributes.Italic;
				categoryLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
				categoryLabel.FontFamily = (string)FindStaticResource("Montserrat-SemiBold");
				categoryLabel.HorizontalTextAlignment = TextAlignment.Start;
				categoryLabel.VerticalTextAlignment = TextAlignment.Center;
				grid.Children.Add(categoryLabel);

				var image = new Image();
				Grid.SetRow(image, 1);
				Grid.SetColumn(image, 0);
				image.SetBinding(Image.SourceProperty, new Binding("ImagePath"));
				image.WidthRequest = 70.0;
				image.HeightRequest = 70.0;
				image.VerticalOptions = LayoutOptions.CenterAndExpand;
				grid.Children.Add(image);

				var details = new StackLayout();
				Grid.SetRow(details, 1);
				Grid.SetColumn(details, 1);

				var nameLabel = new Label();
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
				nameLabel.FontSize = 20.0;
				nameLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
				nameLabel.FontFamily = (string)FindStaticResource("Montserrat-Bold");
				nameLabel.HorizontalTextAlignment = TextAlignment.Center;
				nameLabel.VerticalTextAlignment = TextAlignment.Center;
				details.Children.Add(nameLabel);

				var pointsLabel = new Label();
				pointsLabel.FontSize = 16.0;
				pointsLabel.FontFamily = (string)FindStaticResource("Montserrat-Regular");
				pointsLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
				pointsLabel.HorizontalTextAlignment = TextAlignment.Center;
				pointsLabel.VerticalTextAlignment = TextAlignment.Center;
				// The label text is the bound Points value, a literal space, then a caption. For
				// example, Points = 150 renders as "150 " followed by the translated "Points"
				// text.
				var pointsText = new FormattedString();
				var pointsValueSpan = new Span();
				pointsValueSpan.SetBinding(Span.TextProperty, new Binding("Points"));
				pointsText.Spans.Add(pointsValueSpan);
				pointsText.Spans.Add(new Span { Text = " " });
				var pointsCaptionSpan = new Span();
				// The caption is resolved once, here, into a plain string rather than a binding.
				// It stays fixed for the life of this view.
				pointsCaptionSpan.Text = (string)new TranslateExtension { Text = "Points" }.ProvideValue(null);
				pointsText.Spans.Add(pointsCaptionSpan);
				pointsLabel.FormattedText = pointsText;
				details.Children.Add(pointsLabel);

				var descriptionLabel = new Label();
				Grid.SetColumn(descriptionLabel, 0);
				descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
				descriptionLabel.FontSize = 11.0;
				descriptionLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
				descriptionLabel.FontFamily = (string)FindStaticResource("Montserrat-Regular");
				descriptionLabel.HorizontalTextAlignment = TextAlignment.Center;
				descriptionLabel.VerticalTextAlignment = TextAlignment.Center;
				details.Children.Add(descriptionLabel);

				grid.Children.Add(details);

				var addButton = new SfButton();
				Grid.SetRow(addButton, 2);
				Grid.SetColumn(addButton, 0);
				Grid.SetColumnSpan(addButton, 2);
				addButton.HeightRequest = 40.0;
				addButton.VerticalOptions = LayoutOptions.Center;
				addButton.HorizontalOptions = LayoutOptions.Center;
				addButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(10.0));
				addButton.SetValue(SfBorder.HasShadowProperty, true);
				addButton.SetValue(SfButton.BorderWidthProperty, 1.0);
				addButton.SetValue(SfButton.FontSizeProperty, 16.0);
				addButton.SetValue(SfButton.FontAttributesProperty, FontAttributes.Bold);
				addButton.SetValue(SfButton.BorderColorProperty, Color.Gray);
				addButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
				addButton.Text = (string)new TranslateExtension { Text = "AddToCart" }.ProvideValue(null);
				// Every button shares root's handler. The "." binding below sets CommandParameter
				// to the whole bound item rather than one of its properties.
				addButton.Clicked += root.AddQuantity_OnClicked;
				addButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
				grid.Children.Add(addButton);

				frame.Content = grid;
				container.Children.Add(frame);
				return container;
			}

			/// <summary>
			/// A key found in root's own resources takes precedence over the same key at
			/// application level.
			/// </summary>
			private object FindStaticResource(string key)
			{
				if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
				{
					return value;
				}
				// Reached only when root has no resources or lacks the key. The caller's (string)
				// cast throws if the resource found is not a string.
				return Application.Current.Resources[key];
			}
		}
	}
}
